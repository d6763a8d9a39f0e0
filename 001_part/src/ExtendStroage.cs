/*
 * A click asks PlayerData to try to extend the backpack.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ExtendStroage : MonoBehaviour
{
	public virtual void  OnClick (){
		PlayerData.singleTon.TryExtendBackPack();
		
	}

	public virtual void  Main (){}
}
