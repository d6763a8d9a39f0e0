/*
 * Holds one union shop entry. Inti fills it from a server hashtable and IntiFromItem fills it from
 * a local ConsumeItem, and isItem records which of the two set it.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class UnionItem{

	public string key;
	public string type;
	public string content;
	public int price;
	
	public int brought;		
	public int maxCanBuy;		
	public int strorage;
	
	// 以下為 客戶端內部用
	public bool isItem;
	// 以上為 客戶端內部用
	
	public virtual void Inti(Hashtable data)
	{
	  type = data["type"] as string;
	  content = data["value"] as string;
	  price = int.Parse(data["dkp"] as string);
	  
	  // Element 0 of the "bought" array is the count already bought and element 1 is the limit.
	  // Any missing or non-numeric string makes int.Parse throw.
	  brought = int.Parse((data["bought"] as Array)[0] as string);
	  maxCanBuy = int.Parse((data["bought"] as Array)[1] as string);
		
	  strorage = int.Parse(data["remain"] as string);
	  
	  isItem = false;
	}
	
	public virtual void IntiFromItem(ConsumeItem item)
	{
	  type = "props";
	  content = item.key+",1";
		
	  key = item.key;
	  price = item.unionDkpCost;
	  
	  brought = item.todayUnionChange;
	  maxCanBuy = item.unionChangeLimit;
		
	  // Stock is fixed at 99 for locally built entries, so they always display as available.
	  strorage =  99;
	  isItem = true;
	  
	}
	
}
