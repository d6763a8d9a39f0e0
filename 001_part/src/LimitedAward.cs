/*
 * Builds one limited-offer record from a Hashtable entry. The entry's key becomes gift_id, and the
 * first two name entries fill name1 and name2. Coin, cost and limit are copied, with cost parsed
 * to an int. Up to four optional tp/v pairs are copied, each only when its tp key is present, so a
 * missing pair leaves both fields null.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class LimitedAward {

	public string gift_id;
	public string name1;
	public string name2;
	public string coin;
	public int costNum;
	public UnityScript.Lang.Array limitArray;
	public string tp1;
	public string tp2;
	public string tp3;
	public string tp4;
	public string v1;
	public string v2;
	public string v3;
	public string v4;
	
	public virtual void LimitedAwardNew(string id, Hashtable hash)
	{
		gift_id = id;
		UnityScript.Lang.Array array = hash["name"] as UnityScript.Lang.Array;
		// An empty name leaves its field null rather than set to string.Empty.
		if (!RuntimeServices.EqualityOperator(array[0], string.Empty))
		{
			name1 = array[0] as string;
		}
		if (!RuntimeServices.EqualityOperator(array[1], string.Empty))
		{
			name2 = array[1] as string;
		}
		coin = hash["coin"] as string;
		costNum = int.Parse(hash["cost"] as string);
		limitArray = hash["limit"] as UnityScript.Lang.Array;
		// Each vN is read only together with its tpN key, so a vN without its tpN is ignored.
		if (hash.Contains("tp1"))
		{
			tp1 = hash["tp1"] as string;
			v1 = hash["v1"] as string;
		}
		if (hash.Contains("tp2"))
		{
			tp2 = hash["tp2"] as string;
			v2 = hash["v2"] as string;
		}
		if (hash.Contains("tp3"))
		{
			tp3 = hash["tp3"] as string;
			v3 = hash["v3"] as string;
		}
		if (hash.Contains("tp4"))
		{
			tp4 = hash["tp4"] as string;
			v4 = hash["v4"] as string;
		}
	}
}
