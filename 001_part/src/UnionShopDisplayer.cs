/*
 * Shows one union shop entry. Inti stores the UnionItem, builds the icon from its type and
 * content, and sets the name and price labels once. Update rewrites the bought/limit and stock
 * labels every frame, so changes to the shared item show up without calling Inti again. GoGet
 * hands the item to UnionShopUIManager.ExChange.
 */
using UnityEngine;

public class UnionShopDisplayer : MonoBehaviour {
	
	public Transform myTF;
	public UnionItem myUnionShopItem;
	public GenricIcon myIcon;
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public UILabel infoLabel3;
	[System.NonSerialized]
	public static string[] strs;

// Update is called once per frame
void Update ()
{
	infoLabel1.text = LocLang.GetLocString("Shop_Exchanged")+"\n"+myUnionShopItem.brought+"/"+myUnionShopItem.maxCanBuy;
	
	infoLabel3.text = LocLang.GetLocString("Union_ShopItemRemain")+"\n";
	// Stock is shown green when positive and red at zero or below, using NGUI color tags closed by
	// "[-]".
	if(myUnionShopItem.strorage>0)
		infoLabel3.text += "[00ff00]"+myUnionShopItem.strorage+"[-]";
	else
		infoLabel3.text += "[ff0000]"+myUnionShopItem.strorage+"[-]";
}

	public void Inti (UnionItem item)
	{
		myUnionShopItem= item;
		myIcon.IntiFromWebFormat( myUnionShopItem.type, myUnionShopItem.content, true );
			
		nameLabel.text = myIcon.longInfo;
		
		infoLabel2.text = LocLang.GetLocString("_Price")+"\n"+myUnionShopItem.price+LocLang.GetLocString("_Dkp") ;
		
		// Naming the object by item key makes each row identifiable in the hierarchy.
		this.gameObject.name =  myUnionShopItem.key;
		

	}
	
	
	
	public void GoGet ()
	{
		StartCoroutine(UnionShopUIManager.singleTon.ExChange (myUnionShopItem));
	}
}
