/*
 * Runs a quantity dialog for buying a stackable item. Reflesh parses "key<meow>max", looks up the
 * item, caps the maximum, and fills the fixed labels before RefleshLabels prices the current
 * count. Add, Dec, ToMax and ToMin keep buyCount between 1 and maxBuyCount and reprice after each
 * change. Confirm reports the count as a string to the manager and Cancle reports an empty string.
 * The shared messageSent flag lets only the first of the two reach the manager.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;


[System.Serializable]
public class PopupBuyItem:	MonoBehaviour{

public PopupManager manager;
public bool messageSent=false;

public string myKey;
public ConsumeItem myItem;
public int buyCount=1;
public int maxBuyCount;

public int onePrice;

public UITexture	icon;
public UILabel	curCountLabel;
public UILabel	onePriceLabel;
public UILabel	totalPriceLabel;
public UILabel	priceIncLabel;
public UILabel	nameLabel;
public UILabel	totalMaxBuyLabel;
public UILabel	curGemLabel;




public virtual void Confirm(){
	// Only the first Confirm or Cancle reaches the manager; repeated taps are ignored.
	if (messageSent) return; messageSent=true;
	manager.ButtonTap(buyCount.ToString());
}

public virtual void Cancle(){
	if (messageSent) return; messageSent=true;
	manager.ButtonTap(string.Empty);
}

public virtual void Add(){
	// Clamps at the cap, so with maxBuyCount 5 and a count of 5, Add leaves it at 5.
	buyCount=Mathf.Min(buyCount+1,maxBuyCount);
	RefleshLabels();
}
public virtual void Dec(){
	buyCount=Mathf.Max(buyCount-1,1);
	RefleshLabels();
}
public virtual void ToMax(){
	buyCount=maxBuyCount;
	RefleshLabels();
}
public virtual void ToMin(){
	buyCount=1;
	RefleshLabels();
}


public virtual void RefleshLabels(){
	curCountLabel.text=""+buyCount;

	// Passes buyCount-1, so a count of 3 asks for the price at index 2; the total line prices all
	// buyCount units.
	onePriceLabel.text=LocLang.GetLocString("BuyItem_OnePrice")+"\n"+myItem.GetLastPrice(buyCount-1)+LocLang.GetLocString("_Gem");
	totalPriceLabel.text=LocLang.GetLocString("BuyItem_TotalPrice")+"\n"+myItem.CountTotalPrice(buyCount)+LocLang.GetLocString("_Gem");
}




public virtual void Reflesh(string text){



	string[] messageparts=null;	

	messageparts = Regex.Split(text,"<meow>",RegexOptions.IgnoreCase);

	myKey=messageparts[0];
	int.TryParse(messageparts[1],out maxBuyCount);
	// -1 becomes 99, and any larger cap is cut to 99, so 150 becomes 99.
	if (maxBuyCount==-1) maxBuyCount=99;
	maxBuyCount=Mathf.Min(maxBuyCount,99);

	// The dictionary indexer throws if the key is not present.
	myItem=ItemManager.singleTon.myItemDic[myKey];

	icon.material.mainTexture=myItem.GetIcon();
	curGemLabel.text=""+PlayerData.singleTon.playerGem;
	nameLabel.text=LocLang.GetLocString("ItemName_"+myKey);
	totalMaxBuyLabel.text=LocLang.GetLocString("BuyItem_TotalBuy").Replace("{num}",""+maxBuyCount);
	// The price-increase tip appears only when costAdd is positive; otherwise the label is
	// blanked.
	if (myItem.costAdd>0)	priceIncLabel.text=LocLang.GetLocString("Item_PriceIncTip");
	else priceIncLabel.text="";
	RefleshLabels();
}

public virtual void ChangeTitle(string text){}
public virtual void ChangeInfo(string text){}




}
