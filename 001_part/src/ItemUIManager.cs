/*
 * Runs the item screen: it shows one item group at a time, displays the reported item's name and
 * info, and forwards use and buy actions to ItemManager. Awake needs ItemManager.singleTon to
 * exist already, because it starts a refresh of today's purchase limits.
 */
using UnityEngine;
[System.Serializable]
public class ItemUIManager : MonoBehaviour
{
	[System.NonSerialized]
	public static ItemUIManager singleTon;

	public GameObject[] myItemGroups;

	public int curGroup;

	public ConsumeItem myCurItem;

	public UILabel myItemNameLabel;
	public UILabel myItemInfoLabel;


	public GameObject purchaseButton;

	public virtual void Awake ()
	{
		singleTon = this;
		StartCoroutine(ItemManager.singleTon.RefleshCanBuy());
	}

	public virtual void Update ()
	{
		// Rebuilt every frame so the name reflects limits updated later by server replies;
		// myCurItem must be set first.
		this.myItemNameLabel.text = this.myCurItem.GetNameWithCanBuy();
	}

	public virtual void SelectGroup ( int groupIndex ){

		this.curGroup = groupIndex;
		// Only the group at groupIndex stays active; an index out of range hides every group.
		for(int i = 0;i < this.myItemGroups.Length;i++)
		{
			this.myItemGroups[i].SetActive(i==groupIndex);
		}
	}


	public virtual void ReportItem ( ConsumeItem item ){
		this.myCurItem = item;
		this.myItemInfoLabel.text = this.myCurItem.GetInfo();
		
		this.purchaseButton.SetActive(this.myCurItem.canPurchase);
	}

	public virtual void UseCurItem (){
		StartCoroutine(ItemManager.singleTon.UseItem(this.myCurItem.key,true));
	}

	public virtual void BuyItem(){
		// Skips the confirmation question and goes straight to the server limit query.
		ItemManager.singleTon.PlayerWantToBuyItem(this.myCurItem.key,false);
	}
}
