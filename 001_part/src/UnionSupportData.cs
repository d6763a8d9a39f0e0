/*
 * Per-level power and money tables for one union support, plus its current level and accumulated
 * money. IntiData builds the tables from maxlv, pow_base and pow_mul, and IntiLevel sets the level
 * and progress. GetPower and GetCurExpRate format these as percent strings.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class UnionSupportData
{
	public string key;
	
	public int[] moneyCost;
	
	public float[] power;
	
	public Texture icon;
	
	public int curLevel;
	
	public int curMoney;

	// Level 0 is locked, as UnionSkillDisplayer shows it.
	public virtual string curState
	{
		get { return curLevel == 0 ? "Locked" : "Unlocked"; }
	}

	public virtual void IntiData(Hashtable hash)
	{
		int num = int.Parse(hash["maxlv"] as string);
		moneyCost = new int[num + 1];
		power = new float[num + 1];
		float num2 = float.Parse(hash["pow_base"] as string);
		float num3 = float.Parse(hash["pow_mul"] as string);
		for (int i = 0; i < moneyCost.Length; i++)
		{
			float num4 = i;
			power[i] = num2 + num3 * num4;
			// Cost grows by a triangular term: level 0 gives (9+1)*10000 = 100000, level 1 gives
			// 120000 and level 2 gives 150000.
			moneyCost[i] = (int)((9f + (2f + num4) * (num4 + 1f) / 2f) * 10000f);
		}
	}

	public virtual void IntiLevel(Hashtable hash)
	{
		curLevel = int.Parse(hash["level"] as string);
		// exp is stored as curMoney, which GetCurExpRate measures against the current level's
		// cost.
		curMoney = int.Parse(hash["exp"] as string);
	}

	public virtual string GetPower()
	{
		return GetPower(curLevel);
	}

	public virtual string GetPower(int level)
	{
		float num = 0f;
		// Levels past the table use the last entry, and an empty table gives 0. A power of 0.257
		// becomes 26%.
		if (level < power.Length)
		{
			num = power[level];
		}
		else if (power.Length > 0)
		{
			num = power[power.Length - 1];
		}
		return Mathf.Round(num * 100f).ToString() + "%";
	}

	public virtual Texture GetIcon()
	{
		return icon;
	}

	public virtual string GetCurExpRate()
	{
		// 60000 of a 120000 cost shows 50%. At or past the last level it shows MAX.
		return ((curLevel >= moneyCost.Length - 1) ? "MAX" : Mathf.Floor((float)curMoney / (float)moneyCost[curLevel] * 100f).ToString() + "%");
	}
}
