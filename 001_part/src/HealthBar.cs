/*
 * Keeps a two-layer health bar over a target, with the layers moving differently. On damage the
 * front bar drops at once and the back bar follows smoothly. On healing the back bar jumps up and
 * the front bar catches up. ChangeValue sets the goal and Update eases toward it.
 */
using UnityEngine;

[System.Serializable]
public class HealthBar : MonoBehaviour
{
	public Transform myTF;
	public Transform followTF;
	public Vector3 followTFOffset;
	public float realValue;
	
	public UISlider frontBar;
	public UISlider backBar;

    public float lerpSpeed;

    public HealthBar()
    {
    	lerpSpeed = 10;
    }


    public	virtual void Awake()
	{
 		backBar.sliderValue = 1;
		frontBar.sliderValue = 1;
	}

	public virtual void Update()
	{
		// The bar destroys itself when its target is gone or when both layers have reached 0.
		if (followTF) myTF.position = followTF.position + followTFOffset;
		else Destroy(gameObject);

		var temp1 = backBar.sliderValue;
		var temp2 = frontBar.sliderValue;
        if (temp1 == 0 && temp2 == 0) Destroy(gameObject);

		if (temp1 != realValue)
		{
            // A layer within 5% of the goal snaps to it; for example, 0.49 against 0.5 is a ratio
            // of 0.98. Otherwise it moves lerpSpeed * deltaTime of the gap each frame, about 0.16
            // at 10 and 60 fps.
            if (temp1 / realValue > 0.95f && temp1 / realValue < 1.05f)
				backBar.sliderValue = realValue;
			else
				backBar.sliderValue = Mathf.Lerp(temp1, realValue, lerpSpeed * Time.deltaTime);
		}

		if (temp2 != realValue)
		{
            if (temp2 / realValue > 0.95f && temp2 / realValue < 1.05f)
				frontBar.sliderValue = realValue;
			else
				frontBar.sliderValue = Mathf.Lerp(temp2, realValue, lerpSpeed * Time.deltaTime);
		}
	}

	public virtual void ChangeValue( float cur, float max )
	{
        // The bar is activated and moved to the target before the max check, so even a call with
        // max 0 makes it visible.
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
            myTF.position = followTF.position;
        }

        if (max == 0) return;

        float tempReal = cur / max;

        if (realValue == tempReal) return;

        // Losing health sets the front bar at once and leaves the back bar trailing. Gaining
        // health does the reverse.
        if (realValue > tempReal) frontBar.sliderValue = tempReal;
        else backBar.sliderValue = tempReal;

		realValue = tempReal;
	}
}
