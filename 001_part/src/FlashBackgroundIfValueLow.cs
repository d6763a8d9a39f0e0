/*
 * Pulses a background sprite between two colors while a filled bar is below a warning level, 0.25
 * by default.
 */
using UnityEngine;

[System.Serializable]
public class FlashBackgroundIfValueLow : MonoBehaviour
{
    public UISprite myBackGround;
    public UIFilledSprite myBar;
    public float myWarningValue;
    public Color colorStart;
    public Color colorEnd;

	public FlashBackgroundIfValueLow()
	{
		myWarningValue = 0.25f;
		colorStart = Color.white;
		colorEnd = Color.red;
	}

    public virtual void Update()
    {
        // |sin(5t)| repeats about every 0.63 s, moving the color from colorStart to colorEnd and
        // back.
        if (myBar.fillAmount < myWarningValue)
            myBackGround.color = Color.Lerp(colorStart, colorEnd, Mathf.Abs(Mathf.Sin(Time.time * 5f)));
        else myBackGround.color = colorStart;
    }
}
