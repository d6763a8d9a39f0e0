/*
 * Each frame, sets the sprite to "vip_" plus the current VIP level, and only assigns it when the
 * name differs.
 */
using UnityEngine;

[System.Serializable]
public class VipLevelTag : MonoBehaviour 
{
	public UISprite mySprite;
	
	
	public void Update () 
	{
		if(mySprite.spriteName!=("vip_"+PlayerData.singleTon.playerVipLevel))
			mySprite.spriteName=("vip_"+PlayerData.singleTon.playerVipLevel);
	}
}
