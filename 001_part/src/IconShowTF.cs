/*
 * Holds the slot transforms that sign-in reward icons are created into; its Unity callbacks are
 * empty.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class IconShowTF : MonoBehaviour
{
	public Transform[] iconSlots;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
