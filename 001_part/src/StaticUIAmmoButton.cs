/*
 * Forwards a click to the player data's ammo request.
 */
using UnityEngine;

public class StaticUIAmmoButton : MonoBehaviour {

	public void OnClick()
	{
		PlayerData.singleTon.PlayerWantAmmo();
	}
}
