/*
 * Holds a count parsed from a string and an icon array; int.Parse throws on non-numeric input.
 */
using System;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class ConsumeAward
{
	public int ConsumeNum;

	public Array IconArray;

	public virtual void ConsumeAwardNew(string str, Array array)
	{
		ConsumeNum = int.Parse(str);
		IconArray = array;
	}
}
