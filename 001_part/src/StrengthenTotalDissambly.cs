/*
 * Toggles a checkmark for one rarity, and asks StrengthenManager to select or deselect upgrades of
 * that rarity. The checkmark is cleared whenever the object is enabled.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class StrengthenTotalDissambly:MonoBehaviour
{
	public int myRarity;
	public UISprite myChecker;
	
	public void OnEnable ()
	{
		myChecker.enabled=false;
	}
	
	public void OnClick ()
	{
		myChecker.enabled=!myChecker.enabled;
		StrengthenManager.singleTon.ForceSelectUpgrade(myRarity,myChecker.enabled);
	}
	
	public void Main ()
	{
	}
}
