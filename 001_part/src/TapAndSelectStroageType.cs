/*
 * A click stores this object's index into the part manager's static storage type.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

[Serializable]
public class TapAndSelectStroageType : MonoBehaviour
{
	public int myIndex;

	public virtual void OnClick()
	{
		PartManagementManager.stroageType = myIndex;
	}

	public virtual void Main()
	{
	}
}
