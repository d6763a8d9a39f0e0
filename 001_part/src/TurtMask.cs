/*
 * Fades the renderer's material in each time it is enabled, from transparent to 0.4 alpha over
 * half a second of real time.
 */
using System;
using UnityEngine;

[Serializable]
public class TurtMask : MonoBehaviour
{
	public float color;
	public Renderer myRenderer;
	
	public TurtMask () {}
	
	public virtual void OnEnable ()
	{
		color = 0f;
		Color matColor = myRenderer.material.color;
		matColor.a = 0f;
		myRenderer.material.color = matColor;
	}
	
	public virtual void Update ()
	{
		if (color < 1f)
		{
			// color climbs by 2 per second of real time, and the clamp holds the final alpha at
			// exactly 0.4.
			color += Timer.deltaRealTime * 2f;
			if (color > 1f)
			{
				color = 1f;
			}
		}
		Color matColor = myRenderer.material.color;
		matColor.a = 0.4f * color;
		myRenderer.material.color = matColor;
	}
}
