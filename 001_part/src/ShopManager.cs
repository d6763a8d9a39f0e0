/*
 * Keeps the ammunition shop catalog across scene loads, as both a list and a lookup by key, along
 * with how many of each were bought today.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[System.Serializable]
public class ShopManager : MonoBehaviour {

	[System.NonSerialized]
	public static ShopManager singleTon;
	public List<AmmItem> ammItemList = new List<AmmItem>();
	public Dictionary<string, AmmItem> ammItemDic = new Dictionary<string,AmmItem>();

	public virtual void Awake() {
		// The first instance persists across scenes, and any later copy destroys itself.
		if(!singleTon)
		{
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(singleTon!=this)
		{
			Destroy(gameObject);
		}
	}

	public virtual void IntiAmmItem(Hashtable data) {
		// Both collections are cleared so the catalog matches the latest data exactly.
		ammItemList.Clear();
		ammItemDic.Clear();
		foreach(DictionaryEntry entry in data)
		{
			AmmItem newItem = new AmmItem();
			newItem.Inti(entry.Value as Hashtable);
			newItem.key = entry.Key as string;
			ammItemList.Add(newItem);
			ammItemDic[newItem.key] = newItem;
		}
	}

	public virtual void SetAmmItemBrought(Hashtable data, bool needReset) {
		if(needReset)
		{
			ResetAmmItemBuyCount();
		}
		// Keys not in the catalog are ignored. A value of {"a":"3"} sets a's todayBrought to 3,
		// and int.Parse throws on non-numeric values.
		foreach(DictionaryEntry entry in data)
		{
			if(ammItemDic.ContainsKey(entry.Key as string))
			{
				ammItemDic[entry.Key as string].todayBrought = int.Parse(entry.Value as string);
			}
		}
	}

	/// <summary>
	/// Only entries in ammItemDic are reset. IntiAmmItem keeps it in step with the list.
	/// </summary>
	public virtual void ResetAmmItemBuyCount() {
		foreach(KeyValuePair<string, AmmItem> item in ammItemDic)
		{
			item.Value.todayBrought = 0;
		}
	}


	public virtual void Main() {
		
	}
}
