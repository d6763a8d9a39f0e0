/*
 * Scales the background to fit the screen's height-to-width ratio, measured against 1.5.
 */
using UnityEngine;

[System.Serializable]
public class MenuBg : MonoBehaviour {

	public virtual void Start() {
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		// On a 1000x1800 screen the ratio is 1.8/1.5 = 1.2, so the scale is multiplied by 1.2. On
		// a 1000x1200 screen it is 0.8, so the scale is divided by 0.8.
		float ratio = screenHeight/screenWidth/1.5f;
		if(ratio < 1)
		{
			transform.localScale = transform.localScale/ratio;
		}
		else
		{
			transform.localScale = transform.localScale*ratio;
		}
	}

	public virtual void Main () {
	}

}
