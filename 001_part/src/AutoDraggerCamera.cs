/*
 * Divides the viewport height by c = (height/width)/1.5 when c > 1; 640x1136 gives c ≈ 1.18.
 */
using System;
using UnityEngine;
[Serializable]
public class AutoDraggerCamera : MonoBehaviour
{
	public virtual void Start()
	{
		float a = Screen.width;
		float b = Screen.height;
		float c = (float)(b / a / 1.5f);
		if (!(c <= 1))
		{
			float height = camera.rect.height / c;
			Rect rect = camera.rect;
			rect.height = height;
			camera.rect = rect;
		}
	}
}
