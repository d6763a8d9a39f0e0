/*
 * Serializable holder pairing an info string with an integer array.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class SkillPower
{
	public string info;

	public int[] desc;
}
