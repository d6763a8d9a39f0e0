/*
 * Stretches the object once at Start against a 1.5 height-to-width reference. At 1920 wide by 1080
 * high, tempRate is 0.375, so x is divided by it; taller screens multiply y instead.
 */
using System;
using UnityEngine;

[Serializable]
public class NGUIFullScreenAutoScale : MonoBehaviour
{
	public virtual void Start()
	{
		var temp = (float)Screen.width;
		var temp2 = (float)Screen.height;
		float tempRate = (temp2 / temp) / 1.5f;
		if (tempRate < 1)
		{
			Vector3 tempScale = transform.localScale;
			tempScale.x = transform.localScale.x / tempRate;
			transform.localScale = tempScale;
		}
		else
		{
			Vector3 tempScale = transform.localScale;
			tempScale.y = transform.localScale.y * tempRate;
			transform.localScale = tempScale;
		}
	}
}
