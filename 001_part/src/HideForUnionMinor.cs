/*
 * Declares a component whose Awake, Start and Update hooks all do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class HideForUnionMinor : MonoBehaviour
{
	public HideForUnionMinor () {}
	
	public virtual void Awake ()
	{
	}
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
}
