/*
 * Each frame, shows the experience still needed for the next VIP level and that level's number. At
 * the last threshold it shows the max-level text instead.
 */
using UnityEngine;

[System.Serializable]
public class VipLevelCountDown : MonoBehaviour 
{
	public UILabel myLabel;
	public int i;
	public int j;
	
	public void Update () 
	{
		if(PlayerData.singleTon.playerVipLevel<PlayerData.singleTon.playerVipExpArray.Length-1)
		{
			i=PlayerData.singleTon.playerVipExpArray[PlayerData.singleTon.playerVipLevel+1]-PlayerData.singleTon.playerVipExp;
			j=PlayerData.singleTon.playerVipLevel+1;
			// The localized text's {num} and {level} placeholders are replaced with the remaining
			// experience and the next level.
			myLabel.text=LocLang.GetLocString("Iap_NextVipLevel").Replace("{num}",string.Empty+i).Replace("{level}",string.Empty+j);
		}
		else
		{
			myLabel.text=LocLang.GetLocString("Iap_VipMax");
		}
	}
}
