/*
 * Each frame, copies the color mask in UnityAssemblyManager.singleTon.newColor into a swatch, a
 * localized name, a cost label and a VIP label. Either label turns red when the player's money or
 * VIP level falls short.
 */
using UnityEngine;

[System.Serializable]
public class ColorMaskInfo : MonoBehaviour
{
	public ColorMask curCM;
	public UITexture colorDisplayer;
	public UILabel nameLabel;
	public UILabel costLabel;
	public UILabel vipLabel;
	
	public virtual void Update ()
	{
		curCM = UnityAssemblyManager.singleTon.newColor;
		if (curCM != null)
		{
			colorDisplayer.color = curCM.color;
			nameLabel.text = LocLang.GetLocString ("ColorName_" + curCM.key);
			// Money equal to the cost counts as affordable; in the other branch, [ff0000]…[-]
			// wraps the whole text in red.
			if (PlayerData.singleTon.playerMoney >= curCM.cost)
				costLabel.text = LocLang.GetLocString ("_Cost") + "\n" + curCM.cost;
			else
				costLabel.text = "[ff0000]" + LocLang.GetLocString ("_Cost") + "\n" + curCM.cost + "[-]";
			if (PlayerData.singleTon.playerVipLevel >= curCM.vipNeed)
				vipLabel.text = LocLang.GetLocString ("_VipNeed") + curCM.vipNeed;
			else
				vipLabel.text = "[ff0000]" + LocLang.GetLocString ("_VipNeed") + curCM.vipNeed + "[-]";
		}
	}
}
