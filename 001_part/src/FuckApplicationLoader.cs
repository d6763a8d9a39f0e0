/*
 * Puts the ApplicationLoader object on this object's layer while enabled, and on layer 0 when
 * disabled.
 */
using System;
using UnityEngine;

[Serializable]
public class FuckApplicationLoader : MonoBehaviour
{

	public void OnEnable()
	{
		ApplicationLoader.singleTon.gameObject.layer = gameObject.layer;
	}

	public void OnDisable()
	{
		ApplicationLoader.singleTon.gameObject.layer = 0;
	}
}
