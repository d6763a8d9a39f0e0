/*
 * Lets the player choose how many UPART_1 items to spend on an upgrade, shows their total price
 * and experience, and pays before starting StrengthenManager's upgrade coroutine.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ItemUpgradeWindow : MonoBehaviour
{
	public int singlePrice;
	public int singleExp;
	public int curCount;
	public int maxCount;
	
	public UILabel itemCountLabel;
	public UILabel curCountLabel;
	public UILabel totalPriceLabel;
	public UILabel totalExpLabel;
	
	public virtual void  OnEnable (){
		maxCount = ItemManager.singleTon.myItemDic["UPART_1"].count;
		if(StrengthenManager.singleTon.selectedUpgradeTarget != null)
		{
			float maxExp = StrengthenManager.singleTon.equipMaxExp;
			float maxLimit = maxExp/ItemManager.singleTon.myItemDic["UPART_1"].effect;
			// The cap is the number of items needed to reach equipMaxExp, rounded up, but no more
			// than are owned. For example, maxExp 250 and effect 100 give 3, so with 5 owned
			// maxCount is 3.
			maxCount = (int)Mathf.Min(Mathf.Ceil(maxLimit), maxCount);
		}
		// Min(1, maxCount) makes the floor 0 when no items are owned, and Dec and ToMin keep the
		// same floor.
		curCount = Mathf.Min(1, maxCount);
		
		itemCountLabel.text = string.Empty + ItemManager.singleTon.myItemDic["UPART_1"].count;
		singlePrice = ItemManager.singleTon.myItemDic["UPART_1"].useCost;
		singleExp = (int)ItemManager.singleTon.myItemDic["UPART_1"].effect;
	}

	public virtual void  Update (){
		curCountLabel.text = string.Empty + curCount;
		if(curCount * singlePrice > PlayerData.singleTon.playerMoney)
			totalPriceLabel.text = "[ff0000]" + (curCount * singlePrice) + "[-]";
		else
			totalPriceLabel.text = string.Empty + (curCount * singlePrice);
			
			
		totalExpLabel.text = string.Empty + (curCount * singleExp);
	}
	
	public virtual void  Add (){
		curCount = Mathf.Min(maxCount, curCount + 1);
	}
	
	public virtual void  Dec (){
		curCount = Mathf.Max(Mathf.Min(1, maxCount), curCount - 1);
	}
	
	public virtual void  ToMax (){
		curCount = maxCount;
	}
	
	public virtual void  ToMin (){
		curCount = Mathf.Min(1, maxCount);
	}
	
	public virtual void  Confirm (){
		
		// The negative amount is a charge, and the upgrade starts only if AddOrConsumeMoney
		// returns true.
		if(PlayerData.singleTon.AddOrConsumeMoney(-curCount * singlePrice))
			StartCoroutine(StrengthenManager.singleTon.ConfirmUsingItemUpgrade(curCount));
	}
	
	public virtual void  Main (){}
}
