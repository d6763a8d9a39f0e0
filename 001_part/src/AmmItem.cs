/*
 * Holds one ammunition shop entry, parsed from a server hashtable.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AmmItem {

	public string key;
	public string type;
	public string content;
	public int price;
	public int todayBrought;
	public int maxCanBuy;

	/// <summary>
	/// int.Parse throws if "badge" or "limit" is missing or not numeric. The caller sets key, and
	/// SetAmmItemBrought fills todayBrought.
	/// </summary>
	public virtual void Inti(Hashtable data)
	{
		type = data["type"] as string;
		content = data["value"] as string;
		price = int.Parse(data["badge"] as string);
		maxCanBuy = int.Parse(data["limit"] as string);
	}

}
