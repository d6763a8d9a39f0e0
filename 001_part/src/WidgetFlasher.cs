/*
 * Pulses the widget's alpha between 0.2 and 1.0, one full cycle per second since the level loaded.
 */
using System;
using UnityEngine;

[Serializable]
public class WidgetFlasher : MonoBehaviour
{
	public UIWidget padMat;
	
	public WidgetFlasher () {}
	
	public virtual void Update ()
	{
		Color padColor = padMat.color;
		padColor.a = 0.2f + 0.8f * Mathf.PingPong(Time.timeSinceLevelLoad * 2f,1f);
		padMat.color = padColor;
	}
}
