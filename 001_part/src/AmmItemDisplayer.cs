/*
 * Shows one badge-exchange shop item as a row. Inti binds an AmmItem and fills the icon, name,
 * badge price and GameObject name. Update rewrites the exchanged/limit line every frame, so Inti
 * must run first. GoGet hands the item to AmmShopUIManager.singleTon.ExChange.
 */
using UnityEngine;


[System.Serializable]
public class AmmItemDisplayer : MonoBehaviour {
	
	public Transform myTF;
	public AmmItem myAmmItem;
	public GenricIcon myIcon;
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	
	
	static public string[] strs;
	
	// Update is called once per frame
	virtual public void  Update (){
		// Rebuilt every frame so the todayBrought/maxCanBuy count, e.g. 2/5, follows the server
		// reply applied by ExChange.
		infoLabel1.text = LocLang.GetLocString("Shop_Exchanged")+"\n"+myAmmItem.todayBrought+"/"+myAmmItem.maxCanBuy;
	}
	
	virtual public  void  Inti ( AmmItem item  ){
		myAmmItem = item;
		myIcon.IntiFromWebFormat(myAmmItem.type,myAmmItem.content,true);
		nameLabel.text = myIcon.longInfo;
		infoLabel2.text = LocLang.GetLocString("_Price")+"\n";
		infoLabel2.text+= myAmmItem.price+LocLang.GetLocString("_Badge");
		gameObject.name = myAmmItem.key;
	}
	
	virtual public void GoGet()
	{
		StartCoroutine(AmmShopUIManager.singleTon.ExChange(myAmmItem));
	}
	
	
	
	// Use this for initialization
	virtual public void Main () {
	}
}
