/*
 * On click, starts the tax manager's OnClick coroutine on this object.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class OpenTax:MonoBehaviour
{
	public void Start ()
	{
	}
	
	public void OnClick ()
	{
		StartCoroutine(TaxManager.singleTon.OnClick());
	}
	
	public void Main ()
	{
	}
}
