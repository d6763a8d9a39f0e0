/*
 * Holds a shard type with its current and needed counts; Inti sets only the type.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ShardsPile
{
	public EquipInstance shadeType;
	public int curCount;
	public int needCount;
	

	public virtual void  Inti ( EquipInstance shade  ){
		shadeType = shade;
	}
}
