/*
 * Holds one advanced equipment entry built from a server hashtable and supplies its icons, models,
 * display name, rarity color and sort key. IntiFromNet has to run first: it fills the key, rarity,
 * shard need, drop type, the per-level evolution buff list and the icon tags, works out the base
 * type and keeps the raw table. GetIcon loads the small icon once, draws tag textures onto a copy
 * through AddTagToIcon and GetTagTextures, then caches it; GetIconMatClip wraps that cached icon
 * in a material. Buff lookups, tag textures and rarity colors all come from
 * RandomEquipManager.singleTon, which must already be filled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[System.Serializable]
public class AdvanceEquipData 
{
	/// <summary>
	/// Identifier used to build icon, model, turret and localized name paths.
	/// </summary>
	public string key;
	public string myBaseEquipType;
	public string myDetailKey;//拿什么取我的资料
	public Hashtable myData;//基本资料
	
	public int rarity;//稀有度
	public string[] modesName;
	public Texture icon;
	public Material iconsMatClip;
	public string iconTag;

	public int dumbValue;

	public int evolutionLevel;
	public int evolutionLevelMax;
	public string evolutionKey;
	public int shardNeed;
	/// <summary>
	/// Indexed by evolution level; a slot is null where that level has no known buff.
	/// </summary>
	public List<EvolutionBuff> eBuff;

	public string dropType;//用于掉落表检索


	[SerializeField] private GameObject[] models;

	[NonSerialized]
	public static int i;
	[NonSerialized]
	public static int j;
	[NonSerialized]
	public static int totalFactions = 3;


	[NonSerialized]
	public static string[] tempStrs;

	public virtual void Inti()
	{
	}
	
	public virtual void IntiFromNet(string _key, Hashtable hash, string baseType)
	{
		key = _key;
		// Values arrive as strings, go through float.Parse and are then truncated, so "3.0" gives
		// 3 and "2.7" gives 2.
		if(hash.ContainsKey("need")) shardNeed = (int)float.Parse(hash["need"] as string);
		if(hash.ContainsKey("grade")) rarity = (int)float.Parse(hash["grade"] as string);
		if(hash.ContainsKey("drop")) dropType = hash["drop"] as string;

		// Replaced on every call, so the list stays empty when maxelv is absent.
		eBuff = new List<EvolutionBuff>();
		if(hash.ContainsKey("maxelv"))
		{
			evolutionLevelMax = (int)float.Parse(hash["maxelv"] as string);
			// Covers levels 0 through maxelv inclusive. A missing sk entry or an unknown buff key
			// adds null so the list stays aligned with the level.
			for(int i = 0; i <= evolutionLevelMax; i++)
			{
				if(hash.ContainsKey("sk" + i))
				{
					
					if(!RandomEquipManager.singleTon.eBuffDic.ContainsKey(hash["sk"+i] as string))
					{
						eBuff.Add(null);
						continue;
					}
					
					eBuff.Add(RandomEquipManager.singleTon.eBuffDic[hash["sk"+i] as string]);
				}
				else eBuff.Add(null);
			}
		}

		if(hash.ContainsKey("mark")) iconTag = hash["mark"] as string;

		// For "tiny" the base type comes from the second dash-separated part of the key: "x-3-7"
		// splits into x, 3, 7 and gives "3Armor". A digit outside 1 to 5 leaves myBaseEquipType as
		// it was, and a key with no dash makes strs[1] throw.
		if(baseType == "tiny")
		{
			string[] strs = System.Text.RegularExpressions.Regex.Split(key, "-", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			if(strs[1] == "1") myBaseEquipType = "1Shell";
			else if(strs[1] == "2") myBaseEquipType = "2Engine";
			else if(strs[1] == "3") myBaseEquipType = "3Armor";
			else if(strs[1] == "4") myBaseEquipType = "4Radio";
			else if(strs[1] == "5") myBaseEquipType = "Driver";
		}
		else myBaseEquipType = baseType;
		// The whole table is kept, so fields not parsed above stay readable.
		myData = hash;
	}


	public virtual Texture GetIcon()
	{
		// Unity's bool test on Object also treats a destroyed texture as missing. Once the
		// fallback below is stored in icon, later calls return it without trying the real path
		// again.
		if(!icon)
		{
			// Base type "2Engine" and key "k" load "Icon/2Engine/Small/k_small".
			icon = Resources.Load("Icon/" + myBaseEquipType + "/Small/" + key + "_small") as Texture2D;

			if(icon) icon = AddTagToIcon((Texture2D)icon);
		}

		// Tags are stamped once, onto a texture copy made when the icon is first loaded.
		// 如果加载不到资源，显示默认值
		if(!icon) icon = Resources.Load("nopic") as Texture2D;

		return icon;
	}
	
	
	public virtual Texture2D AddTagToIcon(Texture2D _icon)
	{
		// GetPixels needs the source texture to be readable. The copy is ARGB32 with no mipmaps.
		Texture2D result = new Texture2D(_icon.width, _icon.height, TextureFormat.ARGB32, false);
		result.SetPixels(_icon.GetPixels());
		
		List<Texture2D> tags = GetTagTextures();
		if(tags != null)
		{
			//标签位置计算
			Vector2 tagRoot = new Vector2(0,_icon.height) + new Vector2(10,-5);
			foreach(Texture2D tag in tags)
			{
				// The anchor starts 10 px from the left and 5 px below the top, and each tag moves
				// it down by the tag height plus 5 before drawing. On a 128 px icon the anchor y
				// is 123, and a 20 px tag moves it to 98, so the tag covers rows 98 to 117,
				// counted from the bottom as Unity textures are.
				tagRoot.y -= (tag.height+5);
					for(int i = 0; i <tag.height; i++)
					{
						for(int j = 0; j < tag.width; j++)
						{
						Color a = tag.GetPixel(j, i);
						Vector2 temp = tagRoot + new Vector2(j,i);
						// Blends by the tag pixel's alpha: alpha 0 keeps the icon pixel and alpha
						// 1 replaces it.
						result.SetPixel((int)temp.x, (int)temp.y, Color.Lerp(result.GetPixel((int)temp.x, (int)temp.y),a, a.a));
						}
					}
			}
		}
		// Without Apply the edited pixels never reach the GPU copy.
		result.Apply();
		return result;
	}
	
	public virtual List<Texture2D> GetTagTextures()
	{
		// Returns null rather than an empty list when there are no tags; AddTagToIcon checks for
		// that.
		if(String.IsNullOrEmpty(iconTag)) return null;
		List<Texture2D> pack = new List<Texture2D>();
// iconTag is comma-separated; names missing from advanceTagDataDic are skipped, so "a,b" with only
// b known yields one texture.
string[] re = System.Text.RegularExpressions.Regex.Split(iconTag, ",", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
foreach( string uaa in re)
{
	if(RandomEquipManager.singleTon.advanceTagDataDic.ContainsKey(uaa)) pack.Add(RandomEquipManager.singleTon.advanceTagDataDic[uaa]);
}
return pack;		
	}

	public virtual Texture GetBigIcon()
	{
		// Nothing is cached and no tags are drawn, unlike GetIcon.
		Texture icon = Resources.Load("Icon/" + myBaseEquipType + "/Big/" + key + "_big") as Texture2D;

		icon = Resources.Load("Icon/" + myBaseEquipType + "/Big/" + key + "_big") as Texture2D;

		
		// 如果加载不到资源，显示默认值
		if(!icon) icon = Resources.Load("nopic") as Texture2D;
		
		return icon;
	}

	public virtual Material GetIconMatClip()
	{
		// Built once, holding the icon from GetIcon at that moment, so later changes to icon don't
		// reach the material.
		if(!iconsMatClip){iconsMatClip = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)")); iconsMatClip.mainTexture = GetIcon();}
		return iconsMatClip;
	}
	
	public virtual GameObject GetModel(int faction) 
	{
		// 目前仅底盘用到
		if(myBaseEquipType != "Chassic") return null; 
			GameObject model;
			
			// faction is not used; the path depends only on key, and a missing prefab is logged
			// and replaced by a fallback prefab.
			model = Resources.Load("Unit/Chassic/" + key) as GameObject;
			if(!model) {Debug.LogError("没有底盘 {" + key + "} ！载入默认底盘凑合用！"); model = Resources.Load("Unit/Chassic/TestC") as GameObject;}
			
			
			return model;
	}
	
	
	

	public virtual GameObject GetSubModel(int index) 
	{
		// 目前仅底盘用到
		if(myBaseEquipType != "Chassic") return null; 
		
			GameObject model;
		
		// index is 0-based and the file suffix 1-based: index 0 with key "k" loads
		// "Unit/Turret/k_1T".
		model = Resources.Load("Unit/Turret/" + key + "_"+ (index + 1) + "T") as GameObject;
		if(!model) {Debug.LogError("没有给 {" + key + "} 用的" + (index + 1) + "号位炮塔！载入默认炮塔凑合用！"); model = Resources.Load("Unit/Turret/TestT") as GameObject;}
		
		return model;
	}
	
	public virtual void DeleteModel(int faction)
	{
		// A faction past the end of models is ignored instead of throwing.
		if(models.Length > faction) models[faction] = null;
	}
	
	public virtual string GetName()
	{
		return ( LocLang.GetLocString("PartName_" + key) );
	}
	
	public virtual string GetColorStr()
	{
		// rarity indexes rarityColor directly, so it must be inside that array's bounds.
		Color color = RandomEquipManager.singleTon.rarityColor[rarity]; 
		
		return GlobalFormulaForEquipSystem.ColorToHexForNgui(color);
	}

	public virtual string GetRarityString(bool bigup) { return GetRarityString(bigup, 0); }
	public virtual string GetRarityString(bool bigup, int level)
	{
		// rarity 0~4, evolutionLevel 0~5, level 0~20
		int topMax = 999999;
		// Rarity 2, evolution level 3 and level 15 give 20000 + 3000 + 15 = 23015, written
		// "023015"; with bigup it is 999999 − 23015 = 976984, which reverses the order.
		int rsStr = rarity * 10000;
		rsStr += (evolutionLevel * 1000);
		rsStr += level;
		if(bigup) rsStr = topMax - rsStr;
		// The base type comes first, so a string sort groups entries by base type and then orders
		// them by the six-digit number, with key breaking ties.
		return (myBaseEquipType + rsStr.ToString("000000") + myBaseEquipType + key);
	}
}
