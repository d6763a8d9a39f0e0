/*
 * Holds one live boss event parsed from a server hashtable. Inti reads the level data, escape
 * timer, damage string, finder name and participation flags. TicTac counts the escape timer down,
 * and CountLose turns the damage string into a loss fraction, the lossRate text and the reward
 * flag. ApplyNewDamage swaps in a new damage string and reports how much the loss grew.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CurPveEvent{
	
	public string mykey;
	public int myLevel;
	public float leftTime;
	public LevelData myLevelData;
	public string loss;
	public string lossRate;
	public bool isFinder;
	public bool isFighted;
	public bool canShare;
	
	public bool canGetReward;
	public string finderName;
	
	public static string ran = "Escaped{l}已逃跑";
	
	public virtual void Inti ( string key, Hashtable data  )
	{
		mykey = key;
		// The player counts as the finder when their id appears anywhere in the event key.
		if (mykey.Contains(PlayerData.singleTon.playerId))
			isFinder = true;
		else
			isFinder = false;
		myLevelData = LevelManager.singleTon.myEventLevelDic[data["id"] as string];
		myLevel = myLevelData.bossLevelLv;
		leftTime = float.Parse(data["escape"] as string);
		loss = data["unit"] as string;
		finderName = (data["finder"] as UnityScript.Lang.Array)[1] as string;
		Hashtable hurts = data["hurt"] as Hashtable;
		if (hurts.ContainsKey(PlayerData.singleTon.playerId))
			isFighted = true;
		else
			isFighted = false;
		// canShare changes only when share is non-empty; otherwise it keeps its earlier value.
		if (!string.IsNullOrEmpty(data["share"] as string))
			if ((data["share"] as string).Contains("false") && isFinder)
				canShare = true;
			else
				canShare = false;
		CountLose(loss);
	}
	
	public virtual void TicTac (  )
	{
		leftTime -= Timer.deltaRealTime;
		// The timer is clamped at 0, which makes ReturnTime switch to the escaped text.
		if (leftTime < 0)
			leftTime = 0;
	}
	
	public virtual string ReturnTime (  )
	{
		if (leftTime <= 0)
			return GlobalFormulaForEquipSystem.GetACutFormString(ran);
		else
			return GlobalFormulaForEquipSystem.floatToTime(leftTime);
	}
	
	public virtual float CountLose ( string str  )
	{
		if ( str == "dead" )
		{
			lossRate = "100%";
			canGetReward = true;
			return 1;
		}
		else
		{
			canGetReward = false;
			int i = 0;
			float aHp = 0;
			float aHpAll = 0;
			string[] everyDamage = null;
			string[] damage = null;
			// Each {n}-separated entry of the form a/b adds a to one sum and b to the other, and
			// the result is (b total − a total) / b total. For example, "300/1000{n}500/500" gives
			// (1500 − 800) / 1500 ≈ 0.47. Entries without a slash are skipped.
			everyDamage = System.Text.RegularExpressions.Regex.Split(str, "{n}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			// A string with no {n} separator counts as no loss.
			if (everyDamage.Length <= 1)
			{
				lossRate = "0%";
				return 0;
			}
			else
			{
				i = 0;
				for (;i<everyDamage.Length;++i)
				{
					damage = System.Text.RegularExpressions.Regex.Split(everyDamage[i], "/", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					if (damage.Length > 1)
					{
						aHp += int.Parse(damage[0]);
						aHpAll += int.Parse(damage[1]);
					}
				}
				lossRate = GlobalFormulaForEquipSystem.TwoFloatToRate(aHpAll - aHp, aHpAll, 0);
				float result = (aHpAll - aHp)/aHpAll;
				return result;
			}
		}
	}
	
	public virtual Vector2 ApplyNewDamage ( string str  )
	{
		// The old loss is measured before loss is replaced, because CountLose also rewrites
		// lossRate and canGetReward. Going from 0.2 to 0.5 returns (0.3, 0.5).
		float lastLose = CountLose(loss);
		loss = str;
		float newLose = CountLose(loss);
		return new Vector2(Mathf.Clamp01(newLose - lastLose), Mathf.Clamp01(newLose));
	}
}
