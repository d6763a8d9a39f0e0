/*
 * Holds one serializable gift entry; Inti parses the index text with int.Parse and stores type and
 * amount text unchanged.
 */
using UnityEngine;

[System.Serializable]
public class DailyGift {
	public int giftid = 0;
	public string giftType;
	public string giftContent;
	public int myIndex = 0;
	public static string tempStr;
	public DailyGift(){}
	public virtual void Inti(string index, string type, string amount)
	{
		myIndex = int.Parse(index);
		giftType = type;
		giftContent = amount;
	}
}
