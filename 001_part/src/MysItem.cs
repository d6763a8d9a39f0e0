/*
 * Holds one mystery shop entry, parsed from a server hashtable.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MysItem {

	public string key;
	public string type;
	public string content;
	public int price;
	public string costType;
	public bool brought;

	public virtual void Inti(Hashtable data)
	{
		type = data["type"] as string;
		content = data["value"] as string;
		price = int.Parse(data["price"] as string);
		// bool.Parse accepts only "true" or "false", in any case, and throws on anything else.
		brought = bool.Parse(data["bought"] as string);
		// ExChange matches this value against "gem", "money" and "badge".
		costType = data["coin"] as string;
	}

}
