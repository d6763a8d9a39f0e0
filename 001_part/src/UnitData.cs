using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// One unit of a player's army: its parts by slot (0 the chassis, 1 to 5 the small parts), its
/// paint, and the buffs and ratings counted from the parts.
/// </summary>
[System.Serializable]
public class UnitData
{
	public string myName;
	public List<EquipInstance> myParts = new List<EquipInstance>();
	public bool isValid;
	public Color myColor;
	private ColorMask myColorMask;

	//buffs of the small parts and of evolution, for the chassis and its turrets; prop is the vehicle type
	public PropAddDic myAddProp = new PropAddDic();
	public float rawDPS;
	public float rawHP;

	//battle rank per point of dps and of hp, from the server config
	[System.NonSerialized]
	public static float bpValueDPS = 1;
	[System.NonSerialized]
	public static float bpValueHP = 1;

	/// <summary>
	/// The saved form: the name, then each slot's part as "key{n}base type{n}level", all joined by
	/// "{part}"; an empty slot is an empty entry.
	/// </summary>
	public virtual void ImportUnitData(string str)
	{
		string[] strs = Regex.Split(str, "{part}", RegexOptions.IgnoreCase);
		myName = strs[0];
		myParts.Clear();
		for (int i = 1; i < strs.Length; i++)
		{
			EquipInstance part = new EquipInstance();
			part.IntiDataFromString(strs[i]);
			myParts.Add(part.isValid ? part : null);
		}
		isValid = CheckValidForUse();
	}

	/// <summary>
	/// The chassis is under "c" and the small parts under "1" to "5". A value is the part's own
	/// table, a web id taken out of partList, or, without a list, a key of the equip library.
	/// </summary>
	public virtual void ImportUnitData(Hashtable hash, List<EquipInstance> partList)
	{
		myParts.Clear();
		for (int i = 0; hash != null && i <= 5; i++)
		{
			object value = hash[i == 0 ? "c" : string.Empty + i];
			EquipInstance part = null;
			if (value is Hashtable)
			{
				part = new EquipInstance();
				part.IntiDataFromWeb(null, value as Hashtable);
			}
			else if (value != null && partList != null)
			{
				for (int j = 0; j < partList.Count && part == null; j++)
					if (partList[j].webId == value as string) part = partList[j];
				partList.Remove(part);
			}
			else if (value != null)
			{
				part = new EquipInstance();
				part.IntiDataFromWeb(null, RandomEquipManager.singleTon.equipLibrary[value] as Hashtable, true);
			}
			myParts.Add(part);
		}
		if (hash != null && hash["coat"] != null && PlayerData.singleTon.ColorDic.ContainsKey(hash["coat"] as string))
			SetColorMask(PlayerData.singleTon.ColorDic[hash["coat"] as string]);
		isValid = CheckValidForUse();
	}

	public virtual string ExportUnitData()
	{
		string str = myName;
		float level;
		foreach (EquipInstance part in myParts)
		{
			str += "{part}";
			if (part == null || !part.isValid) continue;
			// Exp is kept as the fraction of the level's need, as IntiDataFromString reads it back.
			level = part.myLevel;
			if (part.myExp > 0 && part.myLevel < RandomEquipManager.singleTon.levelNeedExp.Length)
				level += (float)part.myExp / RandomEquipManager.singleTon.levelNeedExp[part.myLevel];
			str += part.myAdvanceTypeKey + "{n}" + part.myBaseType.key + "{n}" + level;
		}
		return str;
	}

	public virtual string ExportPartIndexList()
	{
		string str = null;
		for (int i = 0; i < myParts.Count; i++)
		{
			if (myParts[i] != null) str += myParts[i].webId;
			if (i != myParts.Count - 1) str += ",";
		}
		return str;
	}

	public virtual bool CheckValidForUse()
	{
		return myParts.Count > 0 && myParts[0] != null && myParts[0].isValid;
	}

	/// <summary>
	/// Fits part into slot index, or empties the slot when part is null; taking off the chassis
	/// strips every part. Returns the parts taken off.
	/// </summary>
	public virtual List<EquipInstance> ChangePart(int index, EquipInstance part)
	{
		List<EquipInstance> changeBack = new List<EquipInstance>();
		if (index == 0 && part == null)
		{
			foreach (EquipInstance each in myParts)
				if (each != null) changeBack.Add(each);
			myParts.Clear();
		}
		else
		{
			while (myParts.Count <= index) myParts.Add(null);
			if (myParts[index] != null) changeBack.Add(myParts[index]);
			myParts[index] = part;
			if (part != null) part.SetUnit(this);
		}
		isValid = CheckValidForUse();
		return changeBack;
	}

	public virtual void ReCountUnitRawData()
	{
		myAddProp.Clear();
		rawDPS = 0;
		rawHP = 0;
		if (!CheckValidForUse()) return;
		EquipInstance chassic = myParts[0];
		myAddProp.prop = chassic.GetPropStr("VehicleType");
		foreach (EquipInstance part in myParts)
		{
			if (part == null || !part.isValid) continue;
			if (part.GetEBuff() != null)
				foreach (EvolutionBuff buff in part.GetEBuff()) myAddProp.Push(buff.key, buff.amount);
			if (part == chassic) continue;
			foreach (KeyValuePair<string, string> prop in part.propDic)
				if (!prop.Key.EndsWith("_levelAdd")) myAddProp.Push(prop.Key, part.GetProp(prop.Key));
		}
		rawHP = chassic.GetProp("HP", myAddProp);
		// Each weapon slot gives damage over fire rate, as a turret counts it in battle.
		for (int n = 1; chassic.propDic.ContainsKey("damage" + n); n++)
			rawDPS += chassic.GetProp("damage" + n, myAddProp) / chassic.GetProp("firerate" + n, myAddProp);
	}

	public virtual int CalBattleRank()
	{
		ReCountUnitRawData();
		return (int)(rawDPS * bpValueDPS + rawHP * bpValueHP);
	}

	public virtual int CalCost()
	{
		int cost = 0;
		foreach (EquipInstance part in myParts)
			if (part != null && part.isValid) cost += (int)part.GetProp("BuildCost");
		return cost;
	}

	/// <summary>
	/// 0 is an empty slot, so a unit gives its chassis rarity plus one.
	/// </summary>
	public virtual int GetRarity()
	{
		return CheckValidForUse() ? myParts[0].myRarity + 1 : 0;
	}

	public virtual Color GetColor()
	{
		return myColor;
	}

	public virtual ColorMask GetColorMask()
	{
		return myColorMask;
	}

	public virtual void SetColorMask(ColorMask colorMask)
	{
		myColorMask = colorMask;
		myColor = colorMask.color;
	}

	public virtual List<Texture2D> GetTagTextures()
	{
		return CheckValidForUse() ? myParts[0].myAdvanceType.GetTagTextures() : null;
	}

	public virtual string GetAPorpStrForPopupDisplay(string propKey)
	{
		return CheckValidForUse() ? myParts[0].GetAPorpStrForPopupDisplay(propKey, myAddProp) : string.Empty;
	}

	public virtual List<string> GetEBuffForDisplay(bool needDisc)
	{
		List<string> list = new List<string>();
		foreach (EquipInstance part in myParts)
			if (part != null && part.isValid) list.AddRange(part.GetEBuffDisc(needDisc));
		return list;
	}
}
