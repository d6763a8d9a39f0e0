/*
 * Plays the "Turt" clip by hand: Awake freezes its speed, Update advances its time until the clip
 * ends, and Reset rewinds it.
 */
using System;
using UnityEngine;

[Serializable]
public class TurtTalkAnim : MonoBehaviour
{
	public Animation myAnimation;
	
	public TurtTalkAnim () {}
	
	public virtual void Awake ()
	{
		myAnimation["Turt"].speed = 0f;
	}
	
	public virtual void Update ()
	{
		if (myAnimation["Turt"].time < myAnimation["Turt"].length)
		{
			// A long frame counts as at most 0.05 s.
			myAnimation["Turt"].time += Mathf.Min(0.05f,Timer.deltaRealTime);
		}
	}
	
	public virtual void Reset ()
	{
		myAnimation["Turt"].time = 0f;
	}
}
