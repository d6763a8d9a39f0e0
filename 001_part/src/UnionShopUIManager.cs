/*
 * Runs the guild shop screen: it fetches two shop lists from the server, turns them into UnionItem
 * rows and rebuilds a scrolling NGUI table for the selected group. Awake, and Update once the
 * countdown runs out, start Reflesh. Reflesh fills unionItemList from the server's goods and
 * unionItemList2 from the player's item dictionary, then hands off to DealList to redraw.
 * SelectGroup also calls DealList when the tab changes. ExChange runs once per purchase and
 * updates that item's counters locally, and the static singleTon points at the last instance that
 * ran Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;


[Serializable]
public class UnionShopUIManager : MonoBehaviour
{
	[NonSerialized]
	public static UnionShopUIManager singleTon;

	[NonSerialized]
	public static int refleshCost = 20;

	/// <summary>
	/// Picks the list DealList shows: 0 is unionItemList drawn with missionPrefab, 1 is
	/// unionItemList2 drawn with missionPrefab2, and any other value shows no rows.
	/// </summary>
	public int curGroup;

	public Transform missionRoot;

	public Transform missionRootTemp;

	public UITable missionRootTable;

	public UIPanel missionPanel;

	public UIDraggablePanel missionDragPanel;

	/// <summary>
	/// Start position of the scroll panel, captured in Awake and written back after each rebuild so
	/// the list returns to its starting scroll.
	/// </summary>
	public Vector3 missionPanelPosition;

	public UnionShopDisplayer missionPrefab;

	public UnionShopDisplayer missionPrefab2;

	/// <summary>
	/// Seconds until the next automatic refresh; Reflesh sets this default before its request and
	/// replaces it with reset_remain when the reply is valid.
	/// </summary>
	public double remainTime = (double)215999;

	public UILabel remainTimeLabel;

	public UILabel costLabel;

	public List<UnionItem> unionItemList = new List<UnionItem>();

	public List<UnionItem> unionItemList2 = new List<UnionItem>();

	public virtual void Awake()
	{
		singleTon = this;
		missionPanelPosition = ((Component)missionPanel).transform.localPosition;
		StartCoroutine_Auto(Reflesh());
	}

	public virtual void Update()
	{
		remainTime -= Time.deltaTime;
		int num = 0;
		// Reflesh resets remainTime before its first yield, so the next frame sees a positive
		// value again and only one refresh starts per expiry. The label rounds up, e.g. 12.3
		// seconds shows as 13, and shows 0 on the expiring frame.
		if (remainTime > (double)0)
		{
			num = (int)Mathf.Ceil((float)remainTime);
		}
		else
		{
			StartCoroutine_Auto(Reflesh());
		}
		remainTimeLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("Shop_AutoRefleshTimeRemain"), " "), GlobalFormulaForEquipSystem.floatToTime(num));
	}

	public virtual IEnumerator Reflesh()
	{
		remainTime = (double)215999;
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("gshop/info/", form, resultHash, true));
		Hashtable goodHash = null;
		Hashtable consumeHash = null;
		if (resultHash.isValid)
		{
			goodHash = resultHash.hash["shop1"] as Hashtable;
			consumeHash = resultHash.hash["shop2"] as Hashtable;
			remainTime = float.Parse(resultHash.hash["reset_remain"] as string);
		}
		else
		{
			// An invalid reply leaves both lists and the displayed rows as they were.
			yield break;
		}
		unionItemList.Clear();
		// Each shop1 entry becomes one row whose key is the hash key; Hashtable order is not
		// defined, so row order can differ between refreshes.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(goodHash);
		while (enumerator.MoveNext())
		{
			DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
			Hashtable tempHash = entry.Value as Hashtable;
			UnityRuntimeServices.Update(enumerator, entry);
			UnionItem tempMissionData = new UnionItem();
			tempMissionData.Inti(tempHash);
			UnionItem unionItem = tempMissionData;
			object key;
			if (!((key = entry.Key) is string))
				key = RuntimeServices.Coerce(key, typeof(string));
			unionItem.key = (string)key;
			UnityRuntimeServices.Update(enumerator, entry);
			unionItemList.Add(tempMissionData);
		}
		unionItemList2.Clear();
		// The second list is built from every item the player holds, not from shop2: an item found
		// in shop2 gets that parsed value as todayUnionChange, and any other item gets 0.
		IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(ItemManager.singleTon.myItemDic);
		while (enumerator2.MoveNext())
		{
			KeyValuePair<string, ConsumeItem> item = (KeyValuePair<string, ConsumeItem>)enumerator2.Current;
			if (consumeHash.ContainsKey(item.Value.key))
			{
				item.Value.todayUnionChange = int.Parse(consumeHash[item.Value.key] as string);
				UnityRuntimeServices.Update(enumerator2, item);
			}
			else
			{
				item.Value.todayUnionChange = 0;
				UnityRuntimeServices.Update(enumerator2, item);
			}
			UnionItem tempMissionData2 = new UnionItem();
			tempMissionData2.IntiFromItem(item.Value);
			UnityRuntimeServices.Update(enumerator2, item);
			unionItemList2.Add(tempMissionData2);
		}
		StartCoroutine_Auto(DealList());
	}

	public virtual void SelectGroup(int gp)
	{
		// Choosing the group that is already selected does nothing, so tapping the same tab does
		// not rebuild.
		if (curGroup != gp)
		{
			curGroup = gp;
			StartCoroutine_Auto(DealList());
		}
	}

	public virtual IEnumerator DealList()
	{
		// Dragging is held while rows are replaced and released at the end of this coroutine.
		missionDragPanel.forceStop = true;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(missionRoot);
		while (enumerator.MoveNext())
		{
			object current;
			if (!((current = enumerator.Current) is Transform))
				current = RuntimeServices.Coerce(current, typeof(Transform));
			Transform child = (Transform)current;
			UnityEngine.Object.Destroy(((Component)child).gameObject);
			UnityRuntimeServices.Update(enumerator, child);
		}
		// Destroy takes effect only at the end of the frame, so waiting one frame keeps the old
		// rows out of the table before new ones are added and repositioned.
		yield return null;
		UnionItem item = null;
		UnionShopDisplayer newMissionDisplayer = null;
		if (curGroup == 0)
		{
			IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(unionItemList);
			while (enumerator2.MoveNext())
			{
				object currentItem;
				if (!((currentItem = enumerator2.Current) is UnionItem))
					currentItem = RuntimeServices.Coerce(currentItem, typeof(UnionItem));
				item = (UnionItem)currentItem;
				newMissionDisplayer = (UnionShopDisplayer)UnityEngine.Object.Instantiate(missionPrefab);
				newMissionDisplayer.myTF.parent = missionRoot;
				newMissionDisplayer.Inti(item);
				UnityRuntimeServices.Update(enumerator2, item);
				((Component)newMissionDisplayer).gameObject.SetActive(true);
			}
		}
		else if (curGroup == 1)
		{
			IEnumerator enumerator3 = UnityRuntimeServices.GetEnumerator(unionItemList2);
			while (enumerator3.MoveNext())
			{
				object currentItem2;
				if (!((currentItem2 = enumerator3.Current) is UnionItem))
					currentItem2 = RuntimeServices.Coerce(currentItem2, typeof(UnionItem));
				item = (UnionItem)currentItem2;
				newMissionDisplayer = (UnionShopDisplayer)UnityEngine.Object.Instantiate(missionPrefab2);
				newMissionDisplayer.myTF.parent = missionRoot;
				newMissionDisplayer.Inti(item);
				UnityRuntimeServices.Update(enumerator3, item);
				((Component)newMissionDisplayer).gameObject.SetActive(true);
			}
		}
		((Component)missionPanel).transform.localPosition = missionPanelPosition;
		// The panel position and the clip range's x and y go back to their start values, so the
		// view returns to the first row before the table lays out the new children.
		int num = 0;
		Vector4 oldClip;
		Vector4 vec = oldClip = missionPanel.clipRange;
		float newY;
		vec.y = newY = num;
		Vector4 newClip;
		missionPanel.clipRange = newClip = vec;
		int num2 = 0;
		Vector4 oldClip2;
		Vector4 vec2 = oldClip2 = missionPanel.clipRange;
		float newX;
		vec2.x = newX = num2;
		Vector4 newClip2;
		missionPanel.clipRange = newClip2 = vec2;
		missionRootTable.Reposition();
		missionDragPanel.forceStop = false;
	}

	/// <summary>
	/// Exchanges one item for guild points. The local checks run first, and AddOrConsumeDkp checks the
	/// points before the request is sent.
	/// </summary>
	public virtual IEnumerator ExChange(UnionItem item)
	{
		// Checks run in order: purchase limit, then stock, then points, so a sold-out item never
		// reaches the points step.
		if (item.brought >= item.maxCanBuy)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Union_ShopItemChanged"), "OK");
			yield break;
		}
		if (item.strorage <= 0)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Union_ShopItemSoldout"), "OK");
			yield break;
		}
		if (!PlayerData.singleTon.AddOrConsumeDkp(-item.price))
		{
			yield break;
		}
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		// isItem picks both the endpoint and the form field: goods use gshop/1 with goods_id, and
		// player items use gshop/2 with props_id.
		if (!item.isItem)
		{
			form.AddField("goods_id", item.key);
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("gshop/1/exchange/", form, resultHash, true));
		}
		else
		{
			form.AddField("props_id", item.key);
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("gshop/2/exchange/", form, resultHash, true));
		}
		if (resultHash.isValid == true)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Shop_ExchangeComp"), "OK");
			// Counters change only locally, e.g. brought 2 of maxCanBuy 3 becomes 3, and the next
			// call stops at the limit check; server values come back on the next Reflesh.
			item.brought = item.brought + 1;
			item.strorage = item.strorage - 1;
		}
	}

	public virtual void Main()
	{
	}
}
