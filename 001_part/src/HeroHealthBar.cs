/*
 * Each frame this sets a bar's fill from mainUnit's HP over its max HP and moves the bar with the
 * unit. When there is no unit, the bar is parked at z 999.
 */
using System;
using UnityEngine;

[Serializable]
public class HeroHealthBar : MonoBehaviour
{
	[NonSerialized]
	public static HeroHealthBar singleTon;

	public Unit mainUnit;

	public Transform myTF;

	public UIFilledSprite myBar;

	public void Awake() => singleTon = this;

	public void Update()
	{
		if ((bool)(UnityEngine.Object)mainUnit)
		{
			// The bar keeps its own height, and its z sits 1.5 chassis radii below the unit's z.
			myTF.position = new Vector3(mainUnit.myTF.position.x, myTF.position.y, mainUnit.myTF.position.z - mainUnit.chassicSpt.myRadius * 1.5f);
			myBar.fillAmount = mainUnit.chassicSpt.GetHp() / mainUnit.chassicSpt.myMaxHP;
		}
		else
			myTF.position = new Vector3((float)(0), myTF.position.y, (float)(999));
	}

	public void Main()
	{
	}
}
