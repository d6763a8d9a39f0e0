/*
 * Scales the orthographic size by c = (height/width)/1.5 when c > 1, or always if changeIfWider is
 * set.
 */
using System;
using UnityEngine;
[Serializable]
public class AutoCamera : MonoBehaviour
{
	public bool changeIfWider;
	public virtual void Start()
	{
		float a = Screen.width;
		float b = Screen.height;
		float c = (float)(b / a / 1.5f);
		if (c > 1 || (this.changeIfWider))
		{
			camera.orthographicSize *= c;
		}
	}
}
