/*
 * Rewrites the title each frame from the stored VIP level plus one, so level 0 shows as VIP1.
 */
using UnityEngine;

[System.Serializable]
public class VipLevelTitle : MonoBehaviour 
{
	public UILabel myLabel;
	
	
	
	public void Update () 
	{
		myLabel.text="VIP"+(PlayerData.singleTon.playerVipLevel+1)+"礼包";
	}
}
