/*
 * IsIn is true only when min <= num <= max, both ends included.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MinMax
{
	public float min;
	public float max;
	
	public virtual bool IsIn(float num)
	{
		bool a = num >= min;
		if( a )
		{
			a = num <= max;
		}
		return a;
	}
}
