/*
 * Serializable equipment stat: value, level scaling factors and display flags for rate format,
 * hiding and color.
 */
using UnityEngine;

[System.Serializable]
public class BaseProp
{
	public string key;
	public string displayKey;
	public string name;
	public float myValue;
	public float levelAffectLinear;
	public float levelAffectPow;

	public int floatEnable = 1;
	
	public bool displayAsRate = false;
	
	public bool isHide = false;
	public bool isHideForLevelUp = false;

	public Color propColor = Color.white;
}
