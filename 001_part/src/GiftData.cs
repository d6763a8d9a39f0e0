/*
 * Serializable gift bundle of money and gem amounts plus one equipment instance.
 */
using System;

[Serializable]
public class GiftData
{
	public int giftMoney;

	public int giftGems;

	public EquipInstance part;
}
