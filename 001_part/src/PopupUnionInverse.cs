/*
 * A quantity picker for a union support item. Reflesh takes a key and a maximum count, looks up
 * the item, fills the fixed labels, then calls RefleshLabels. RefleshLabels recomputes totals and
 * a power preview for buyCount. Add, Dec, ToMax and ToMin keep buyCount between 1 and maxBuyCount.
 * The confirm methods send "g" or "m" plus the count, and Cancle sends an empty string, each only
 * once. Reflesh does not reset buyCount.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

[System.Serializable]
public class PopupUnionInverse : MonoBehaviour
{
	public PopupManager manager;
	public bool messageSent;
	public string myKey;
	public UnionSupportData myItem;
	public int buyCount = 1;
	public int maxBuyCount;
	public int onePrice;
	public UITexture icon;
	public UILabel curCountLabel;
	public UILabel onePriceLabel;
	public UILabel totalPriceLabel;
	public UILabel dkpLabel;
	public UILabel nameLabel;
	public UILabel totalMaxBuyLabel;
	public UILabel inverserPerseeLabel;
	public UILabel curGemLabel;
	public UILabel curMoneyLabel;
	
	public void ConfirmGem(){
		if (messageSent)
			return;
		
		messageSent = true;
		// The reply is a letter followed by the count, for example "g3" for three with gems.
		manager.ButtonTap( "g" + buyCount );
	}
	
	public void ConfirmMoney(){
		if (messageSent)
			return;
		
		messageSent = true;
		manager.ButtonTap( "m" + buyCount );
	}
	
	public void Cancle(){
		if (messageSent)
			return;
		
		messageSent = true;
		manager.ButtonTap( string.Empty );
	}	
	
	public void Add(){
		// maxBuyCount is at least 1 after Reflesh, so this clamp never drops below the floor used
		// by Dec.
		buyCount = Mathf.Min( buyCount+1, maxBuyCount );
		RefleshLabels();
	}
	
	public void Dec(){
		buyCount = Mathf.Max( buyCount-1, 1 );
		RefleshLabels();
	}
	
	public void ToMax(){
		buyCount = maxBuyCount;
		RefleshLabels();
	}
	
	public void ToMin(){
		buyCount = 1;
		RefleshLabels();
	}
	
	public void RefleshLabels(){
		curCountLabel.text = string.Empty + buyCount;
		// Totals are rounded up after applying the rate. For example, rate 1.5 × money 3 × count 3
		// = 13.5, shown as 14.
		float totalMoney = Mathf.Ceil( UnionSkillUIManager.unionInverseRate * PlayerUnionData.singleTon.inverseUnionMoney * buyCount);
		float totalGem = Mathf.Ceil( UnionSkillUIManager.unionInverseRate * PlayerUnionData.singleTon.inverseUnionGem * buyCount);
		totalPriceLabel.text = LocLang.GetLocString("Union_TotalInverse") + "\n" + totalMoney + LocLang.GetLocString("_Money") + "\n" + totalGem + LocLang.GetLocString("_Gem");
		// The dkp figures are plain products with no rate or rounding.
		dkpLabel.text = LocLang.GetLocString("Union_InverseDkp") + "\n" + (PlayerUnionData.singleTon.inverseUnionMoneyDkp*buyCount) + "\n" + (PlayerUnionData.singleTon.inverseUnionGemDkp*buyCount);
		
		inverserPerseeLabel.text = LocLang.GetLocString("UnionTech_Info")+" "+myItem.GetPower();
		// tmpVec.x is used as the level reached after adding the per-unit money times buyCount. It
		// is capped at moneyCost.Length-1, the same maximum shown in the name label.
		Vector2 tmpVec = GlobalFormulaForEquipSystem.AddExpToLevelUp(new Vector2( (float)myItem.curLevel, (float)myItem.curMoney), PlayerUnionData.singleTon.inverseUnionMoney*buyCount, myItem.moneyCost);
		tmpVec.x = Mathf.Min( tmpVec.x, (float)myItem.moneyCost.Length-1 );
		
		if ( tmpVec.x > myItem.curLevel ){
			// The projected power is appended in green NGUI colour markup only when the projected
			// level is above the current level.
			inverserPerseeLabel.text += " [00ff00]→ "+myItem.GetPower( (int)tmpVec.x )+"[-]";
		}
	}
	
	public void Reflesh( string text ){
		string[]		splitted;
		
		splitted = Regex.Split( text, "<meow>", RegexOptions.IgnoreCase);
		// The text must have at least two segments, or the index on the next line throws.
		myKey = splitted[0];
		// An unparsable count leaves 0 from TryParse, which is then raised to 1.
		int.TryParse( splitted[1], out maxBuyCount );
		maxBuyCount = Mathf.Max( maxBuyCount, 1 );
		// The key must exist in unionSupportDic; otherwise the dictionary indexer throws.
		myItem = SupportManager.singleTon.unionSupportDic[myKey];
		icon.material.mainTexture = myItem.icon;
		curGemLabel.text = string.Empty + PlayerData.singleTon.playerGem;
		curMoneyLabel.text = string.Empty + PlayerData.singleTon.playerMoney;
		nameLabel.text = LocLang.GetLocString("UnionTechName_"+myItem.key);
		// Level 0 is shown as locked. Any other level is shown as "current/max", where max is
		// moneyCost.Length-1.
		if ( myItem.curLevel == 0 )
			nameLabel.text += " " + LocLang.GetLocString("Skill_Locked");
		else{
			nameLabel.text += " " + LocLang.GetLocString("Skill_Level");
			nameLabel.text += ""+myItem.curLevel+"/"+(myItem.moneyCost.Length-1);
		}
		totalMaxBuyLabel.text = LocLang.GetLocString("UnionTech_Times").Replace("{num}", string.Empty+maxBuyCount);
		onePriceLabel.text = LocLang.GetLocString("Union_OneInverse") + "\n" + PlayerUnionData.singleTon.inverseUnionMoney + LocLang.GetLocString("_Money") + "\n" + PlayerUnionData.singleTon.inverseUnionGem + LocLang.GetLocString("_Gem");
		
		// This runs last because RefleshLabels reads myItem, which is assigned above.
		RefleshLabels();
	}
	
	public void ChangeTitle( string text ){
		
	}
	
	public void ChangeInfo( string text ){
		
	}
}
