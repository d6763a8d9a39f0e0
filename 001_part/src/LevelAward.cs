/*
 * Stores a level number parsed from text plus the array passed with it; non-numeric text makes
 * int.Parse throw.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class LevelAward 
{
	public int level;
	public UnityScript.Lang.Array IconArray;

	public virtual void LevelAwardNew(string str, UnityScript.Lang.Array array)
	{
		level = int.Parse(str);
		IconArray = array;
	}
}
