/*
 * Pulses the object's scale by up to 10% around its Awake scale; at zoomSpeed 6 one cycle takes
 * about 1.05 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class IconZoom : MonoBehaviour
{
	public Vector3 mySize;
	public float zoomSpeed;

	public IconZoom()
	{
		zoomSpeed = 6;
	}

	public virtual void Awake()
	{
		mySize = transform.localScale;
	}

	public virtual void Update()
	{
		transform.localScale = mySize * (1 + 0.1f * Mathf.Sin(Time.timeSinceLevelLoad * zoomSpeed));
	}
}
