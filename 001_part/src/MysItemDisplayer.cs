/*
 * Shows one mystery-shop item as a row. Inti binds a MysItem and fills the icon, name and price.
 * Update sets the buy button each frame from the brought flag. GoGet hands the item to
 * MysShopUIManager.singleTon.ExChange.
 */
using UnityEngine;


[System.Serializable]
public class MysItemDisplayer : MonoBehaviour {
	
	public Transform myTF;
	public MysItem myMysItem;
	public GenricIcon myIcon;
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public UILabel buttonLabel;
	public Collider buttonCollider;
	
	
	static public string[] strs;
	
	// Update is called once per frame
	virtual public void  Update (){
		// Runs every frame, so the button follows brought as soon as it changes.
		if(myMysItem.brought)
		{
			buttonLabel.color=Color.gray;
			buttonLabel.text = LocLang.GetLocString("Shop_Brought");
			buttonCollider.enabled = false;
		}
		else
		{
			buttonLabel.color=Color.white;
			buttonLabel.text = LocLang.GetLocString("Shop_Buy");
			buttonCollider.enabled = true;
		}
	}
	
	virtual public  void  Inti ( MysItem item  ){
		myMysItem = item;
		myIcon.IntiFromWebFormat(myMysItem.type,myMysItem.content,true);
		nameLabel.text = myIcon.longInfo;
		
		infoLabel1.text = LocLang.GetLocString("_Price")+"\n";
		
		// The currency word follows costType; any other value leaves only the price heading and a
		// line break, with no amount.
		if(myMysItem.costType == "gem"){infoLabel1.text += myMysItem.price + LocLang.GetLocString("_Gem");}
		else if (myMysItem.costType == "money"){infoLabel1.text += myMysItem.price + LocLang.GetLocString("_Money");}
		else if (myMysItem.costType == "badge"){infoLabel1.text += myMysItem.price + LocLang.GetLocString("_Badge");}
		
		gameObject.name = myMysItem.key;
	}
	
	virtual public void GoGet()
	{
		StartCoroutine(MysShopUIManager.singleTon.ExChange(myMysItem));
	}
	
	
	// Use this for initialization
	virtual public void Main () {
	}
}
