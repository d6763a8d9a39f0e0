/*
 * Shows one shard type with its owned and needed counts, and lets the player exchange the shards
 * for the equipment, buy SUPERCHIP items or load the DuoBao scene. Inti builds a display equipment
 * from the shard, fills the icon and name, and runs Update once so totalCount is set before the
 * object is named. Update recomputes totalCount every frame, adding the SUPERCHIP count when
 * stroageType is 0. The combine button is enabled only while totalCount covers needCount.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ExchangeShardDisplayer : MonoBehaviour
{
	public Transform myTF;
	public ShardSlot myShard;
	public EquipInstance myEquip;
	public UITexture iconBG;
	public UITexture icon;
	public Texture iconBGNull;
	public Texture iconNull;
	/// <summary>
	/// netCount is set only in Inti, while totalCount is recomputed in every Update.
	/// </summary>
	public int netCount;		//拥有的碎片数量
	public int totalCount;
	public int needCount;
	public UILabel nameLabel;	//显示的参数1
	public UILabel infoLabel1;	//显示的参数2
	public UILabel infoLabel2;	//显示的参数3
	public UILabel combineButtonLabel;
	public GameObject buyChipGroup;
	public UILabel buyChipLabel;
	public UISprite bg;
	
	public GameObject robButton;
	
	//下面是history遗留的中文文本，要么用Inspector录入中文，要么用TextTranslator组件从Ch版转来
	public static string CSLevel = "Level{l}等级";			public static string CSCount = "Count{l}数量";			public static string CSNeed = "Need{l}需求";			public static string CSNotEnoughShard = "Not enough shard.{l}碎片数量不足。";

	public virtual void  Inti ( ShardSlot shard  ){
		myShard = shard;
		myEquip = shard.CreatAnEquipForDisplay();
		
		iconBG.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		icon.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		
		if(shard.myShardType == null)
		{
			//如果传入的对象不符合，显示为空
			iconBG.material.mainTexture =  iconBGNull;
			icon.material.mainTexture =  iconNull;
			nameLabel.text = string.Empty;
			infoLabel1.text = string.Empty;
			infoLabel2.text = string.Empty;
		}
		else
		{
			netCount = shard.myShardCount;
			needCount = shard.myShadeExchangeCount;
			iconBG.material =  myEquip.GetIconBgMatClip();
			icon.material =  myEquip.GetMatClip();
			nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(myEquip.myColor);
			nameLabel.text = nameLabel.text + myEquip.RefleshName() + "[-]";
		}
		
		// The object name starts with 0 when enough shards are available and with 1 otherwise,
		// followed by the rarity string.
		Update();
		if(totalCount >= needCount)
			this.gameObject.name = "0" +shard.myShardType.GetRarityString(true);
		else
			this.gameObject.name = "1" +shard.myShardType.GetRarityString(true);
			
		if(PartManagementManager.stroageType == 0)
		{
			buyChipGroup.SetActive(true);
			robButton.SetActive(false);
		}
	}

	public virtual void  Update (){
		if(PartManagementManager.stroageType == 0)
		{
			// For example, 7 own shards plus 5 SUPERCHIP items give a totalCount of 12, which is
			// enough for a needCount of 10.
			totalCount = myShard.myShardCount + ItemManager.singleTon.myItemDic["SUPERCHIP"].count;
			
			buyChipLabel.text = "万能碎片\n"+ItemManager.singleTon.myItemDic["SUPERCHIP"].count;
		}
		else	totalCount = myShard.myShardCount;
	
		infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSCount) + "\n" + myShard.myShardCount;
		
		if(totalCount >= needCount)
		{
			infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSNeed) + "\n" + needCount;
			// Enabling the collider on the label's parent makes the combine button clickable, and
			// the grey text marks it as disabled.
			combineButtonLabel.transform.parent.collider.enabled = true;
			combineButtonLabel.color = Color.white;
		}
		else
		{
			infoLabel2.text = "[ff0000]" +GlobalFormulaForEquipSystem.GetACutFormString(CSNeed) + "\n" + needCount + "[-]";
			combineButtonLabel.transform.parent.collider.enabled = false;
			combineButtonLabel.color = Color.grey;
		}
	}

	public virtual void  LookDetail (){
		if(myEquip != null)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer(myEquip, "OK");
		}
	}
	
	public virtual void  OnClickBut2 (){
		
		// Leaves unless CheckLevelUnlock(12) passes. The static DuoBaoManager fields are set
		// before the scene load is started.
		if(!PlayerData.singleTon.CheckLevelUnlock(12))	return;
		DuoBaoManager.chipID = myShard.myShardIndex;
		DuoBaoManager.attackScreenReturn = false;
		
		DuoBaoManager.in_ToDuoBaoPath = myShard.myShardType.myBaseEquipType;
		
		
		StartCoroutine(ApplicationLoader.singleTon.LoadLevel("DuoBao"));
	}

	public virtual void  OnClickBut1 (){
		// If own shards alone suffice, ConfirmChange runs at once. Otherwise, if SUPERCHIP items
		// cover the gap, a popup asks about the shortfall and its answer comes back through
		// AskChange. For example, needCount 10 and netCount 7 ask about 3.
		if(netCount >= needCount)	ConfirmChange();
				//询问用万能碎片替代碎片进行转换
		else if(totalCount >= needCount)		//检查是否有足够的碎片（包括万能碎片）
		{
			PopupManager.SetCallBack(this.gameObject, "AskChange");
			PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("ChangeShard_Ask").Replace("{num}", string.Empty + (needCount - netCount)), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
		}
	}
	
	public virtual void  OnClickBuyChip (){
		ItemManager.singleTon.PlayerWantToBuyItem("SUPERCHIP", false);
	}
	
	/// <summary>
	/// Confirms only when the answer equals the localised _Yes string.
	/// </summary>
	public virtual void  AskChange ( string str  ){
		if(str == LocLang.GetLocString("_Yes"))	ConfirmChange();
	}
	
	public virtual void  ConfirmChange (){
		StartCoroutine(PartManagementManager.singleTon.ShardExchange(myShard.myShardIndex));
	}

	public virtual void  Main (){}
}
