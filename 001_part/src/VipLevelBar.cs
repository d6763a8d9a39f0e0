/*
 * Each frame, fills the sprite with progress from the current VIP level's experience threshold to
 * the next one. At the last level it fills the sprite completely.
 */
using UnityEngine;

[System.Serializable]
public class VipLevelBar : MonoBehaviour 
{
	public UISprite mySprite;
	
	private float foo1=0;
	private float foo2=0;
	public void Update () 
	{
		if(PlayerData.singleTon.playerVipLevel<PlayerData.singleTon.playerVipExpArray.Length-1)
		{
			foo1=PlayerData.singleTon.playerVipExp;
			foo2=PlayerData.singleTon.playerVipExpArray[PlayerData.singleTon.playerVipLevel+1];
			// Example: thresholds 100 and 300 with 160 experience give (160-100)/(300-100) = 0.3.
			foo1=foo1-PlayerData.singleTon.playerVipExpArray[PlayerData.singleTon.playerVipLevel];
			foo2=foo2-PlayerData.singleTon.playerVipExpArray[PlayerData.singleTon.playerVipLevel];
			mySprite.fillAmount=foo1/foo2;
		}
		else
		{
			mySprite.fillAmount=1;
		}
	}
}
