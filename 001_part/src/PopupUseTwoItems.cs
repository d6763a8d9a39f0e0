/*
 * Offers two consumable items side by side. Reflesh reads a title and two item keys from a
 * "<meow>"-separated string, then fills each item's icon, count and effect text. Each item button
 * uses the item when its stored count is positive and starts a purchase otherwise. It then closes
 * the popup by sending an empty string to the manager. The counts are captured at Reflesh and not
 * re-read when a button is tapped.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

[System.Serializable]
public class PopupUseTwoItems : MonoBehaviour
{
	public PopupManager manager;
	public bool messageSent;
	public UILabel myTitle;
	public string myKey;
	public ConsumeItem myItem;
	public int count;
	public UITexture pic;
	public UILabel countLabel;
	public UILabel infoLabel;
	public UILabel buttonLabel;
	public string myKey2;
	public ConsumeItem myItem2;
	public int count2;
	public UITexture pic2;
	public UILabel countLabel2;
	public UILabel infoLabel2;
	public UILabel buttonLabel2;
	
	public void ItemButton1() {
		if (messageSent)
			return;
		
		messageSent = true;
		// The coroutine is started on the ItemManager singleton, so it belongs to that object
		// rather than to this popup.
		if ( count > 0 )
			ItemManager.singleTon.StartCoroutine( ItemManager.singleTon.UseItem(myKey, false) );
		else{
			ItemManager.singleTon.PlayerWantToBuyItem(myKey, false);
		}
		// The manager gets an empty string whether the item was used or bought; the actual action
		// goes through ItemManager.
		manager.ButtonTap( string.Empty );
	}
	
	public void ItemButton2() {
		if (messageSent)
			return;
		
		messageSent = true;
		if ( count2 > 0 )
			ItemManager.singleTon.StartCoroutine( ItemManager.singleTon.UseItem(myKey2, false) );
		else{
			ItemManager.singleTon.PlayerWantToBuyItem(myKey2, false);
		}
		manager.ButtonTap( string.Empty );
	}
	
	public void Cancel() {
		if (messageSent)
			return;
		
		messageSent = true;
		manager.ButtonTap( string.Empty );
	}
	
	public void Reflesh( string text ){
		string[]		splitted;
		
		splitted = Regex.Split( text, "<meow>", RegexOptions.IgnoreCase);
		// Three segments are required, and both keys must exist in myItemDic, or these lines
		// throw.
		myTitle.text = splitted[0];
		myKey = splitted[1];
		myKey2 = splitted[2];
		myItem = ItemManager.singleTon.myItemDic[myKey];
		myItem2 = ItemManager.singleTon.myItemDic[myKey2];
		count = myItem.count;
		count2 = myItem2.count;
		//pic
		pic.material.mainTexture = myItem.GetAutoColorIcon();
		countLabel.text = string.Empty + count;
		infoLabel.text = LocLang.GetLocString("Item_EffectLite").Replace("{eft}", string.Empty+myItem.effect);
		// The caption matches the branch ItemButton1 takes: "use" when the count is positive,
		// "buy" otherwise.
		if ( count > 0 )
			buttonLabel.text = LocLang.GetLocString("_Use");
		else
			buttonLabel.text = LocLang.GetLocString("_Buy");
		//2nd
		pic2.material.mainTexture = myItem2.GetAutoColorIcon();
		countLabel2.text = string.Empty + count2;
		infoLabel2.text = LocLang.GetLocString("Item_EffectLite").Replace("{eft}", string.Empty+myItem2.effect);
		// The same count rule sets the second caption to match ItemButton2.
		if ( count2 > 0 )
			buttonLabel2.text = LocLang.GetLocString("_Use");
		else
			buttonLabel2.text = LocLang.GetLocString("_Buy");
	}
	
	public void ChangeTitle( string text ){
		
	}
	
	public void ChangeInfo( string text ){
		
	}
}
