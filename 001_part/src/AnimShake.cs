/*
 * Shakes this object's local position with iTween, 20 units on x and y over 0.3 seconds.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class AnimShake:MonoBehaviour
{
	public void Shake ()
	{
		iTween.ShakePosition(gameObject,iTween.Hash("amount",new Vector3(20,20,0),"time",0.30f,"islocal",true));
	}
	
	public void Main ()
	{
	}
}
