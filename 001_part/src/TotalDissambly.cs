/*
 * A toggle for one rarity: each click asks the part manager to select or clear upgrade parts of
 * that rarity, then flips its own checkmark; enabling resets it.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

[Serializable]
public class TotalDissambly : MonoBehaviour
{
	public int myRarity;
	public bool isSelected;
	public UISprite myChecker;

	public virtual void OnEnable()
	{
		isSelected = false;
		myChecker.enabled = false;
	}

	public virtual void OnClick()
	{
		PartManagementManager.singleTon.ForceSelectUpgrade(myRarity, !isSelected);
		isSelected = !isSelected;
		myChecker.enabled = isSelected;
	}

	public virtual void Main()
	{
	}
}
