/*
 * Calls AssaultScope.Call every frame, keeping the scope on this object while it is active.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class AssaultScopeCaller:MonoBehaviour
{
	public Transform myTF;
	
	public void Awake ()
	{
		myTF = GetComponent<Transform>();
	}
	
	public void Update ()
	{
		AssaultScope.Call(myTF);
	}
	
	public void Main ()
	{
	}
}
