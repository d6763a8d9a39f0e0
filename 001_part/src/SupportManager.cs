/*
 * Holds a player's support-skill state as a persistent singleton: data tables, levels, equip
 * slots, per-skill cooldowns and a shared research cooldown. Awake indexes supportDatas and
 * unionSupportData by key. IntiFromWeb must run before ImportDataFromWeb so that level caps exist
 * when levels are clamped. Update counts cooldowns down, and the coroutines spend currency
 * locally, send a request through NetDatatransformer and change state only on a valid reply. Popup
 * answers return by method name through PopupManager.SetCallBack, so the listener names must match
 * those strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SupportManager : UnityEngine.MonoBehaviour
{
	[NonSerialized]
	public static SupportManager singleTon;
	
	/// <summary>
	/// Skill index held by each slot; -1 marks an empty slot.
	/// </summary>
	public int[] supportSlotEquipArray;
	
	/// <summary>
	/// Nonzero once a slot has been bought with gems in UnlockSlot.
	/// </summary>
	public int[] supportSlotUnlockArray;
	
	/// <summary>
	/// Player level that opens each slot; -1 means the slot opens only by being bought.
	/// </summary>
	public int[] supportSlotUnlockLevel;
	
	public int[] supportSlotForceUnlockCost;
	
	public bool[] supportSlotCanUse;
	
	public int[] supportLevel;
	
	public int[] supportLevelMax;
	
	public int[] supportAbleLevel;
	
	public SupportData[] supportDatas;
	
	public string[] supportSpriteName;
	
	/// <summary>
	/// Seconds left per skill. The constructor sizes it to five entries, and methods check indexes
	/// against its length.
	/// </summary>
	public double[] supportCD;
	
	public Dictionary<string, SupportData> supportDic;
	
	/// <summary>
	/// Seconds left before skill upgrades are allowed again; Update holds it at zero.
	/// </summary>
	public double researchCd;
	
	/// <summary>
	/// Upgrades are refused while researchCd is above this value.
	/// </summary>
	[NonSerialized]
	public static float cantUpgradeCd;
	
	[NonSerialized]
	public static int cleanCdPrice;
	
	[NonSerialized]
	public static int cleanSkillCdPrice;
	
	/// <summary>
	/// Time scale saved while a cooldown popup pauses the MainGame scene.
	/// </summary>
	public float tempGameSpeed;
	
	/// <summary>
	/// Key, not index, of the skill whose cooldown is being bought, because CoolDownListener
	/// matches by key.
	/// </summary>
	public string coolDownIndex;
	
	public int coolDownCost;
	
	public UnionSupportData[] unionSupportData;
	
	public Dictionary<string, UnionSupportData> unionSupportDic;
	
	private int i;
	
	private float foo;
	
	private Vector3 tempVector3;
	
	private string tempStr;
	
	private string[] tempStrs;
	
	private string[] tempStrs2;
	
	private TimeSpan tempTimeSpan;

	public SupportManager()
	{
		supportCD = new double[5];
		supportDic = new Dictionary<string, SupportData>();
		unionSupportDic = new Dictionary<string, UnionSupportData>();
	}

	public virtual void Awake()
	{
		if (!singleTon)
		{
			singleTon = this;
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		else if (singleTon != this)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		// Each entry's index becomes its array position. A repeated key keeps the later entry.
		supportDic.Clear();
		for (i = 0; i < supportDatas.Length; i++)
		{
			supportDatas[i].index = i;
			supportDic[supportDatas[i].key] = supportDatas[i];
		}
		unionSupportDic.Clear();
		for (i = 0; i < unionSupportData.Length; i++)
		{
			unionSupportDic[unionSupportData[i].key] = unionSupportData[i];
		}
	}

	public virtual void Update()
	{
		for (i = 0; i < supportCD.Length; i++)
		{
			// Skill cooldowns are not clamped and can go negative; only researchCd is held at
			// zero.
			supportCD[i] -= Timer.deltaRealTime;
		}
		researchCd -= Timer.deltaRealTime;
		if (researchCd < 0f)
		{
			researchCd = 0.0;
		}
	}

	public virtual void ImportData(string data)
	{
	}

	public virtual void ExportData()
	{
	}

	public virtual void ImportSkillCD(string str)
	{
	}

	public virtual void IntiFromWeb(Hashtable hash)
	{
		foreach (DictionaryEntry item in hash)
		{
			tempStr = item.Key as string;
			// Keys without a matching SupportData are ignored.
			if (!supportDic.ContainsKey(tempStr))
			{
				continue;
			}
			i = supportDic[tempStr].index;
			Hashtable hashtable = item.Value as Hashtable;
			// int.Parse throws if maxlv is missing. The cap is stored before the data arrays are
			// sized from it.
			supportLevelMax[i] = int.Parse(hashtable["maxlv"] as string);
			supportDic[tempStr].IntiFromWeb(hashtable, supportLevelMax[i]);
		}
	}

	public virtual void ImportDataFromWeb(Hashtable hash)
	{
		// TryParse writes 0 on failure, so a missing upcd clears the research cooldown.
		double.TryParse(hash["upcd"] as string, out researchCd);
		foreach (DictionaryEntry item in hash)
		{
			if (!supportDic.ContainsKey(item.Key as string))
			{
				continue;
			}
			i = supportDic[item.Key as string].index;
			// Skills whose index is past the end of supportCD get a level but no cooldown.
			if (supportCD.Length > i)
			{
				Hashtable hashtable = item.Value as Hashtable;
				double.TryParse(hashtable["cd"] as string, out var result);
				supportCD[i] = result;
			}
			Hashtable hashtable2 = item.Value as Hashtable;
			int.TryParse(hashtable2["level"] as string, out supportLevel[i]);
			// The clamp relies on supportLevelMax from IntiFromWeb; for example, level 12 with a
			// cap of 10 becomes 10.
			if (supportLevel[i] > supportLevelMax[i])
			{
				supportLevel[i] = supportLevelMax[i];
			}
		}
	}

	public virtual string ExportSkillCD()
	{
		// Example with five entries: 0{next}30{next}0{next}0{next}12.5.
		string text = string.Empty;
		for (i = 0; i < supportCD.Length; i++)
		{
			if (i != 0)
			{
				text += "{next}";
			}
			text += supportCD[i].ToString();
		}
		return text;
	}

	public virtual Vector3 GetSkillCD(int index)
	{
		// x is the full cooldown at the current level, y the seconds left, and z their ratio
		// capped at 1; 60 and 15 give 0.25. Indexes past supportCD return zero.
		if (index >= supportCD.Length)
		{
			return Vector3.zero;
		}
		tempVector3.x = supportDatas[index].skillCD[supportLevel[index]];
		tempVector3.y = (float)supportCD[index];
		tempVector3.z = Mathf.Min(1f, tempVector3.y / tempVector3.x);
		return tempVector3;
	}

	public virtual IEnumerator UseSkill(int index)
	{
		// The cooldown starts before the request and is set again on a valid reply.
		supportCD[index] = supportDatas[index].skillCD[supportLevel[index]];
		WWWForm form = new WWWForm();
		form.AddField("skill_id", supportDatas[index].key);
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("skill/cast/", form, resultHash, false));
		if (resultHash.isValid)
		{
			supportCD[index] = supportDatas[index].skillCD[supportLevel[index]];
		}
	}

	public virtual void CheckSlotCanUse()
	{
		for (i = 0; i < supportSlotEquipArray.Length; i++)
		{
			// A slot is usable if it was bought, or if it has an unlock level the player has
			// reached. An unusable slot loses its equipped skill.
			if (supportSlotUnlockLevel[i] != -1)
			{
				if (PlayerData.singleTon.playerLevel >= supportSlotUnlockLevel[i] || supportSlotUnlockArray[i] != 0)
				{
					supportSlotCanUse[i] = true;
				}
				else
				{
					supportSlotCanUse[i] = false;
				}
			}
			else if (supportSlotUnlockArray[i] != 0)
			{
				supportSlotCanUse[i] = true;
			}
			else
			{
				supportSlotCanUse[i] = false;
			}
			if (!supportSlotCanUse[i])
			{
				supportSlotEquipArray[i] = -1;
			}
		}
	}

	public virtual void UnlockSlot(int index)
	{
		// A negative amount spends gems. The slot is marked bought only when that call returns
		// true.
		if (PlayerData.singleTon.AddOrConsumeGem(supportSlotForceUnlockCost[index] * -1))
		{
			supportSlotUnlockArray[index] = 1;
		}
	}

	public virtual bool SwithchASkill(int index)
	{
		// Toggles the skill. If it is equipped, its first slot is cleared and true is returned;
		// otherwise it goes to the first empty usable slot, or false is returned if there is none.
		for (i = 0; i < supportSlotEquipArray.Length; i++)
		{
			if (supportSlotEquipArray[i] == index)
			{
				supportSlotEquipArray[i] = -1;
				return true;
			}
		}
		return EquipASkill(index);
	}

	public virtual bool EquipASkill(int index)
	{
		for (i = 0; i < supportSlotEquipArray.Length; i++)
		{
			if (supportSlotEquipArray[i] == -1 && supportSlotCanUse[i])
			{
				supportSlotEquipArray[i] = index;
				return true;
			}
		}
		return false;
	}

	public virtual void UnequipASkill(int index)
	{
		// Clears only the first slot holding the skill.
		for (i = 0; i < supportSlotEquipArray.Length; i++)
		{
			if (supportSlotEquipArray[i] != index)
			{
				continue;
			}
			supportSlotEquipArray[i] = -1;
			break;
		}
	}

	public virtual void UnequipASkillSlot(int index)
	{
		// Indexes at or past the end are ignored.
		if (supportSlotEquipArray.Length > index)
		{
			supportSlotEquipArray[index] = -1;
		}
	}

	public virtual IEnumerator UpGradeASkill(int index)
	{
		// While the research cooldown is above the threshold, a popup offers to clear it, and the
		// answer goes to UpgradeSkillListener.
		if (researchCd > cantUpgradeCd)
		{
			PopupManager.SetCallBack(gameObject, "UpgradeSkillListener");
			PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("Skill_UpgardeCd"), LocLang.GetLocString("Skill_CleanCd"), LocLang.GetLocString("_Cancel"));
		}
		else if (supportDatas[index].moneyCost.Length > supportLevel[index] && PlayerData.singleTon.AddOrConsumeGem(supportDatas[index].gemCost[supportLevel[index]] * -1) && PlayerData.singleTon.AddOrConsumeMoney(supportDatas[index].moneyCost[supportLevel[index]] * -1))
		{
			// Gems are spent before money, and && stops at the first spend that fails. Both costs
			// are taken at the current level.
			WWWForm form = new WWWForm();
			form.AddField("skill_id", supportDatas[index].key);
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("skill/upgrade/", form, resultHash, true));
			if (resultHash.isValid)
			{
				// The level rises only on a valid reply, which may also carry a new research
				// cooldown.
				supportLevel[index]++;
				if (resultHash.hash.Contains("upcd"))
				{
					Hashtable hashtable = resultHash.hash;
					double.TryParse(hashtable["upcd"] as string, out researchCd);
				}
				PlayerData.singleTon.CountBattleRank();
			}
		}
	}

	public virtual void UpgradeSkillListener(string str)
	{
		if (str == LocLang.GetLocString("Skill_CleanCd"))
		{
			TryCoolDownResearch();
		}
	}

	public virtual void TryCoolDownASkill(int index)
	{
		if (index >= supportDatas.Length)
		{
			return;
		}
		coolDownIndex = supportDatas[index].key;
		Vector3 skillCD = GetSkillCD(index);
		foo = skillCD.y;
		// The price is each started hour times cleanSkillCdPrice: 5400 s left at price 10 gives
		// ceil(1.5)*10 = 20 gems. No time left gives 0 and no popup.
		coolDownCost = (int)(Mathf.Ceil(foo / 3600f) * (float)cleanSkillCdPrice);
		if (coolDownCost <= 0)
		{
			return;
		}
		// Only the MainGame scene is paused; CoolDownListener restores the saved scale.
		if (UnityEngine.Application.loadedLevelName == "MainGame")
		{
			tempGameSpeed = UnityEngine.Time.timeScale;
			UnityEngine.Time.timeScale = 0f;
		}
		tempStr = LocLang.GetLocString("Skill_AskCoolDown");
		tempStr = tempStr.Replace("{name}", GetName(index));
		tempStr = tempStr.Replace("{amount}", coolDownCost.ToString());
		PopupManager.SetCallBack(gameObject, "CoolDownListener");
		PopupManager.CallPopupTwoButtons(string.Empty, tempStr, LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
	}

	public virtual IEnumerator CoolDownListener(string str)
	{
		if (UnityEngine.Application.loadedLevelName == "MainGame")
		{
			// The time scale is restored whichever button was pressed.
			UnityEngine.Time.timeScale = tempGameSpeed;
		}
		if (str == LocLang.GetLocString("_Yes") && PlayerData.singleTon.AddOrConsumeGem(-coolDownCost))
		{
			// Gems were already spent before this request.
			WWWForm form = new WWWForm();
			form.AddField("skill_id", coolDownIndex);
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("skill/clear_cd/", form, resultHash, true));
			if (resultHash.isValid)
			{
				for (i = 0; i < supportDatas.Length; i++)
				{
					// Every entry with the saved key is reset.
					if (supportDatas[i].key == coolDownIndex)
					{
						supportCD[i] = 0.0;
					}
				}
			}
		}
	}

	public virtual void TryCoolDownResearch()
	{
		// Same hourly pricing as skill cooldowns, using cleanCdPrice.
		int num = (int)(Mathf.Ceil((float)(researchCd / 3600f)) * (float)cleanCdPrice);
		if (num > 0)
		{
			PopupManager.SetCallBack(gameObject, "CoolDownResearchListener");
			PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("Skill_AskCoolDownResearch").Replace("{amount}", string.Empty + num), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
		}
	}

	public virtual IEnumerator CoolDownResearchListener(string str)
	{
		// The price is computed again from the current researchCd, which keeps falling while the
		// popup is open. At price 10, 3601 s counts two hours (20 gems), but if answered at 3599 s
		// it counts one (10 gems).
		if (str == LocLang.GetLocString("_Yes") && PlayerData.singleTon.AddOrConsumeGem((int)(-(float)Mathf.Ceil((float)(researchCd / 3600f)) * (float)cleanCdPrice)))
		{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("skill/clear_upcd/", form, resultHash, true));
			if (resultHash.isValid)
			{
				researchCd = 0.0;
			}
		}
	}

	public virtual void CoolDownAllSupports()
	{
		for (i = 0; i < supportCD.Length; i++)
		{
			// Local only; no request is sent.
			supportCD[i] = 0.0;
		}
	}

	public virtual float GetPower(int index)
	{
		// In FakeMainGame, skill 4 reports 9999; elsewhere this returns the power at the current
		// level.
		return (!(UnityEngine.Application.loadedLevelName == "FakeMainGame") || index != 4) ? GetPower(index, 0) : 9999f;
	}

	public virtual float GetPower(int index, int offset)
	{
		if (index >= supportDatas.Length)
		{
			return 0f;
		}
		// Level plus offset is clamped to the table: level 3, offset 2 and four entries give entry
		// 3.
		i = supportLevel[index] + offset;
		if (i < 0)
		{
			i = 0;
		}
		if (i >= supportDatas[index].power.Length)
		{
			i = supportDatas[index].power.Length - 1;
		}
		return supportDatas[index].power[i];
	}

	public virtual float GetPowerWithLevel(int index, int level)
	{
		// The offset cancels the current level, so this reads the power at the given level,
		// clamped.
		return GetPower(index, level - supportLevel[index]);
	}

	public virtual string GetName(int index)
	{
		// The key is Skill_Name followed by the index, for example Skill_Name2.
		return LocLang.GetLocString("Skill_Name" + index);
	}

	public virtual void IntiUnionSupportData(Hashtable hash)
	{
		foreach (DictionaryEntry item in hash)
		{
			tempStr = item.Key as string;
			// Keys not registered in Awake are skipped.
			if (unionSupportDic.ContainsKey(tempStr))
			{
				unionSupportDic[tempStr].IntiData(item.Value as Hashtable);
			}
		}
	}

	public virtual void IntiUnionSupportLevel(Hashtable hash)
	{
		foreach (DictionaryEntry item in hash)
		{
			tempStr = item.Key as string;
			// Level data applies only to keys already in unionSupportDic.
			if (unionSupportDic.ContainsKey(tempStr))
			{
				unionSupportDic[tempStr].IntiLevel(item.Value as Hashtable);
			}
		}
	}

	public virtual void CheckUnionSupportPower(string key, int level)
	{
	}

	public virtual void Main()
	{
	}
}
