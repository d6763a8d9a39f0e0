// Stand-in of NGUI's tweens (UITweener, TweenScale, UIPlayTween): while enabled, a tween
// moves its factor toward its end over its duration, one step a frame, applies it, and at the end stops and sends
// callWhenFinished to eventReceiver with itself.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;
	/// <summary>Factor change per second: positive plays forward, negative in reverse (public in the project's copy of NGUI).</summary>
	public float mAmountPerDelta = 1f;
	public float tweenFactor;

	float amountPerDelta { get { return duration > 0f ? 1f / duration : 1000f; } }

	/// <summary>Plays forward or in reverse from where the tween stands.</summary>
	public void Play(bool forward)
	{
		mAmountPerDelta = forward ? amountPerDelta : -amountPerDelta;
		enabled = true;
	}

	void Update()
	{
		mAmountPerDelta = mAmountPerDelta < 0f ? -amountPerDelta : amountPerDelta;
		tweenFactor += mAmountPerDelta * (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
		bool finished = tweenFactor >= 1f || tweenFactor <= 0f;
		tweenFactor = Mathf.Clamp01(tweenFactor);
		OnUpdate(tweenFactor, finished);
		if (!finished) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Applies the factor (0 at the start, 1 at the end) to the target.</summary>
	protected virtual void OnUpdate(float factor, bool isFinished) { }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

/// <summary>
/// NGUI's UIPlayTween as the popup background holds it (disable after reverse): "Play" false hides its object; the
/// stand-in has no fade, so at once.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
	public void Play(bool forward) { if (!forward) gameObject.SetActive(false); }
}
