// Stand-in of iTween: each call adds a tween to the object that, after its delay, eases the position or scale from
// where it stands to its end value over its time (Update, one step a frame), lands exactly on the end value, sends its
// oncomplete message (to oncompletetarget, else the object, with oncompleteparams) and removes itself. A new call
// of the same kind on an object replaces the one running there. Argument names are matched ignoring case.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo }

	string kind;
	Vector3 start, end, amount;
	bool[] axes = { true, true, true };
	float time = 1f, delay, elapsed;
	bool isLocal, ignoreTimeScale, begun;
	EaseType easeType = EaseType.easeOutExpo;
	string onComplete;
	GameObject onCompleteTarget;
	object onCompleteParams;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Moves to "position" (a Vector3 or Transform), or to "x", "y", "z" with the other axes kept.</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

	/// <summary>Multiplies the scale by "amount", or by "x", "y", "z" (1 where not given).</summary>
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, "scale", args); }

	/// <summary>Shakes the position at random within "amount", fading out, and comes back to where it stood.</summary>
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		foreach (var old in target.GetComponents<iTween>())
			if (old.kind == kind) DestroyImmediate(old);
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.time = Number(args, "time", 1f);
		tween.delay = Number(args, "delay", 0f);
		tween.isLocal = args["islocal"] is bool local && local;
		tween.ignoreTimeScale = args["ignoretimescale"] is bool ignore && ignore;
		if (args["easetype"] is EaseType ease) tween.easeType = ease;
		else if (args["easetype"] is string easeName) Enum.TryParse(easeName, out tween.easeType);
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
		tween.onCompleteParams = args["oncompleteparams"];
		var given = args["position"] is Transform t ? t.position : args["position"] ?? args["amount"];
		tween.axes = new[] { args.ContainsKey("x"), args.ContainsKey("y"), args.ContainsKey("z") };
		float fill = kind == "scale" ? 1f : 0f;
		tween.amount = given is Vector3 v ? v : new Vector3(Number(args, "x", fill), Number(args, "y", fill), Number(args, "z", fill));
		if (given is Vector3) tween.axes = new[] { true, true, true };
	}

	static float Number(Hashtable args, string key, float otherwise)
	{
		return args[key] == null ? otherwise : Convert.ToSingle(args[key]);
	}

	Vector3 Current
	{
		get { return kind == "scale" ? transform.localScale : isLocal ? transform.localPosition : transform.position; }
		set
		{
			if (kind == "scale") transform.localScale = value;
			else if (isLocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Update()
	{
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun)
		{
			begun = true;
			start = Current;
			end = kind == "scale" ? Vector3.Scale(start, amount) : kind == "shake" ? start : amount;
			for (int i = 0; i < 3; i++) if (!axes[i]) end[i] = start[i];
		}
		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		if (t >= 1f)
		{
			Current = end;
			Destroy(this);
			if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
				onCompleteTarget.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
			return;
		}
		if (kind == "shake")
		{
			var r = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
			Current = start + Vector3.Scale(amount, r) * (1f - t);
		}
		else Current = Vector3.Lerp(start, end, easeType == EaseType.linear ? t : 1f - Mathf.Pow(2f, -10f * t));
	}
}
