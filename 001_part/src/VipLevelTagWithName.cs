/*
 * Takes the sprite name from mySpriteNames by VIP level, so the array needs an entry for every
 * level that can be reached.
 */
using UnityEngine;

[System.Serializable]
public class VipLevelTagWithName : MonoBehaviour 
{
	public UISprite mySprite;
	
	public string[] mySpriteNames;
	
	public void Update () 
	{
		if(mySprite.spriteName!=mySpriteNames[PlayerData.singleTon.playerVipLevel])
			mySprite.spriteName=mySpriteNames[PlayerData.singleTon.playerVipLevel];
	}
}
