/*
 * Holds one consumable item's stock, shop pricing and daily limits, filled from a server hashtable
 * by Adjust. Each unit costs more than the last: the price rises by costAdd for every unit already
 * bought today and for every earlier unit in the same order, capped at costMax. Icons load from
 * Resources by key, with nopic as a fallback, and the colored icon is cached for the material
 * helpers.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
[Serializable]
public class ConsumeItem
{
	public string key;
	public int count;
	public int curGet;
	public string useScene;
	public float effect;
	public UnityEngine.Texture icon;
	public UnityEngine.Material iconMat;
	public UnityEngine.Material iconMatClip;
	public bool canUse;
	public bool canPurchase;
	public string costType;
	public int costAmount;
	public int costAdd;
	public int costMax;
	public int useCost;
	public int todayBrought;
	public int todayCanbuy;
	public int unionDkpCost;
	public int unionChangeLimit;
	public int todayUnionChange;
	[NonSerialized]
	public static int i;
	public ConsumeItem()
	{
	}
	public virtual int CountTotalPrice(int buyCount)
	{
		// Sums GetLastPrice over each position in the order. Example: costAmount 10, costAdd 5,
		// costMax 18, todayBrought 0 and buyCount 3 give 10 + 15 + 18 = 43. A buyCount of 0 or
		// less returns 0.
		int num = 0;
		ConsumeItem.i = 0;
		while (ConsumeItem.i < buyCount)
		{
			num += this.GetLastPrice(ConsumeItem.i);
			ConsumeItem.i++;
		}
		return num;
	}
	public virtual int GetLastPrice(int buyCount)
	{
		// Example: base 10, step 5, two units bought today and buyCount 1 give min(costMax, 25).
		return Mathf.Min(this.costMax, this.costAmount + this.todayBrought * this.costAdd + buyCount * this.costAdd);
	}
	public virtual void Adjust(System.Collections.Hashtable hash)
	{
		// Only fields whose keys are present are overwritten. Numbers go through float.Parse and
		// then an int cast, so "12.7" becomes 12.
		if (hash.ContainsKey("value"))
		{
			// TryParse leaves effect at 0 when the text does not parse.
			float.TryParse(hash["value"] as string, out this.effect);
		}
		if (hash.ContainsKey("coin"))
		{
			this.costType = (hash["coin"] as string);
		}
		if (hash.ContainsKey("price"))
		{
			this.costAmount = (int)float.Parse(hash["price"] as string);
		}
		if (hash.ContainsKey("upprice"))
		{
			this.useCost = (int)float.Parse(hash["upprice"] as string);
		}
		if (hash.ContainsKey("incr"))
		{
			// The incr array holds the step at index 0 and the cap at index 1.
			this.costAdd = (int)float.Parse(((hash["incr"] as UnityScript.Lang.Array)[0] as string));
			this.costMax = (int)float.Parse(((hash["incr"] as UnityScript.Lang.Array)[1] as string));
		}
		if (hash.ContainsKey("dkp"))
		{
			this.unionDkpCost = (int)float.Parse(hash["dkp"] as string);
		}
		if (hash.ContainsKey("echg_num"))
		{
			this.unionChangeLimit = (int)float.Parse(hash["echg_num"] as string);
		}
	}
	public virtual void ResetCount()
	{
		this.count = 0;
		this.curGet = 0;
	}
	public virtual void SetCount(int _count)
	{
		// curGet is the gain from this update: count 3 set to 5 gives 2, while a drop or no change
		// gives 0.
		if (_count > this.count)
		{
			this.curGet = _count - this.count;
		}
		else
		{
			this.curGet = 0;
		}
		this.count = _count;
	}
	public virtual UnityEngine.Material GetIconMat(bool needClip)
	{
		if (!this.icon)
		{
			this.GetIcon();
		}
		// Both materials are built once, from whatever icon is loaded at that moment.
		if (!this.iconMat)
		{
			this.iconMat = new UnityEngine.Material(UnityEngine.Shader.Find("Unlit/Transparent Colored"));
			this.iconMat.mainTexture = this.icon;
		}
		if (!this.iconMatClip)
		{
			this.iconMatClip = new UnityEngine.Material(UnityEngine.Shader.Find("Unlit/Transparent Colored (SoftClip)"));
			this.iconMatClip.mainTexture = this.icon;
		}
		return (!needClip) ? this.iconMat : this.iconMatClip;
	}
	public virtual UnityEngine.Texture GetIcon()
	{
		if (!this.icon)
		{
			this.icon = (UnityEngine.Resources.Load(RuntimeServices.op_Addition("Items/Color/", this.key)) as UnityEngine.Texture2D);
			if (!this.icon)
			{
				this.icon = (UnityEngine.Resources.Load("nopic") as UnityEngine.Texture2D);
			}
		}
		return this.icon;
	}
	public virtual UnityEngine.Texture GetNoColorIcon()
	{
		UnityEngine.Texture result = null;
		// Not cached, so each call loads from Resources again.
		result = (UnityEngine.Resources.Load(RuntimeServices.op_Addition("Items/NoColor/", this.key)) as UnityEngine.Texture2D);
		if (!result)
		{
			result = (UnityEngine.Resources.Load("nopic") as UnityEngine.Texture2D);
		}
		return result;
	}
	public virtual UnityEngine.Texture GetAutoColorIcon()
	{
		// An item with no stock shows the uncolored version.
		return (this.count <= 0) ? this.GetNoColorIcon() : this.GetIcon();
	}
	public virtual string GetName()
	{
		return LocLang.GetLocString(RuntimeServices.op_Addition("ItemName_", this.key));
	}
	public virtual string GetNameWithCanBuy()
	{
		return RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.GetName(), "("), LocLang.GetLocString("Item_TodayCanBuy").Replace("{num}", RuntimeServices.op_Addition(string.Empty, this.todayCanbuy))), ")");
	}
	public virtual string GetInfo()
	{
		string text = LocLang.GetLocString(RuntimeServices.op_Addition("ItemInfo_", this.key));
		// An effect of 1 or more prints as is, while a smaller one prints as a percentage, so 0.25
		// becomes 25%.
		if (!(this.effect < 1f))
		{
			text = text.Replace("{eft}", RuntimeServices.op_Addition(string.Empty, this.effect));
		}
		else
		{
			text = text.Replace("{eft}", RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, this.effect * 100f), "%"));
		}
		return text;
	}
}
