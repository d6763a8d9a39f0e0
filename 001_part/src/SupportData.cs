/*
 * Per-skill tables indexed by level, filled from a server hashtable. IntiFromWeb sizes each array
 * to maxLv+1, so levels 0 through maxLv are valid indexes. SupportManager reads them at the
 * skill's current level.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SupportData
{
	public string key;
	
	public int index;
	
	public int[] moneyCost;
	
	public int[] gemCost;
	
	public float[] power;
	
	public int[] skillCD;
	
	public float[] upgradeCD;
	
	public bool isBuff;
	
	[NonSerialized]
	public static int i;

	public virtual void IntiFromWeb(Hashtable hash, int maxLv)
	{
		moneyCost = new int[maxLv + 1];
		gemCost = new int[maxLv + 1];
		power = new float[maxLv + 1];
		skillCD = new int[maxLv + 1];
		upgradeCD = new float[maxLv + 1];
		// Without pow_base every array stays all zeros. With it, the pow_mul, pow_lv, upcd and
		// cost keys must also be present, since float.Parse throws on a null string. gemCost is
		// only allocated here, so its entries remain 0.
		if (hash.Contains("pow_base"))
		{
			float num = float.Parse(hash["pow_base"] as string);
			float num2 = float.Parse(hash["pow_mul"] as string);
			float num3 = float.Parse(hash["pow_lv"] as string);
			float num4 = float.Parse(hash["upcd_mul"] as string);
			float num5 = float.Parse(hash["upcd_lv"] as string);
			float num6 = float.Parse(hash["cost_mul"] as string);
			float num7 = float.Parse(hash["cost_lv"] as string);
			float num8 = float.Parse("0");
			if (hash.Contains("cd"))
			{
				num8 = float.Parse(hash["cd"] as string);
			}
			for (i = 0; i <= maxLv; i++)
			{
				skillCD[i] = (int)num8;
				// Example: cost_mul 100 and cost_lv 0 give 100 at level 0 and 200 at level 1.
				moneyCost[i] = (int)(num6 * (float)(i + 1 + num7));
				// Example: pow_base 10, pow_mul 2.5 and pow_lv 1 give 12.5 at level 0, which is
				// floored to 12. Values of 1 or less, such as 0.5, keep their fraction.
				power[i] = num + num2 * (float)(i + num3);
				if (power[i] > 1f)
				{
					power[i] = Mathf.Floor(power[i]);
				}
				upgradeCD[i] = num4 * (float)(i + 1 + num5);
			}
		}
	}
}
