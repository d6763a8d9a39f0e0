/*
 * Shows one item slot in the item box, looked up by myKey when the object wakes. Each frame it
 * highlights itself if it holds the item currently selected in ItemUIManager, and it redraws its
 * label and icon when the count text changes. Clicking it, or enabling it with autoReport set,
 * reports its item to ItemUIManager.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
[Serializable]
public class ItemDisplayerForItemBox : MonoBehaviour
{
	public Transform myTF;
	public string myKey;
	public ConsumeItem myItem;
	public UITexture myTexture;
	public UILabel myLabel;
	public bool autoReport;
	public ItemDisplayerForItemBox()
	{
	}
	public virtual void Awake()
	{
		this.myItem = ItemManager.singleTon.myItemDic[this.myKey];
		this.myTexture.mainTexture = this.myItem.GetAutoColorIcon();
		this.myTF = this.transform;
	}
	public virtual void Update()
	{
		if (RuntimeServices.EqualityOperator(ItemUIManager.singleTon.myCurItem, this.myItem))
		{
			ItemSelectedForItemBox.Call(this.myTF);
		}
		// Redraws only when the text changes, so the icon switches between colored and uncolored
		// as the count crosses zero.
		if (this.myLabel.text != IconManager.GetText(this.myItem))
		{
			this.myLabel.text = IconManager.GetText(this.myItem);
			this.myTexture.mainTexture = this.myItem.GetAutoColorIcon();
		}
	}
	public virtual void OnEnable()
	{
		if (this.autoReport)
		{
			ItemUIManager.singleTon.ReportItem(this.myItem);
		}
	}
	public virtual void OnClick()
	{
		ItemUIManager.singleTon.ReportItem(this.myItem);
	}
	public virtual void Main()
	{
	}
}
