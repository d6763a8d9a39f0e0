/*
 * On click, waits until the player's own units are displayed as a friend's, then closes the
 * profile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowPlayerArmyButton : MonoBehaviour {

	public IEnumerator OnClick()
	{
		yield return StartCoroutine(FriendUnitsDisplayer.singleTon.SetDisplay(true, PlayerData.singleTon.ExportSelfAsFriend()));
		StaticUIManager.singleTon.CloseProfile();
	}
}
