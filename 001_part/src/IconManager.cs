/*
 * Keeps one persistent IconManager that supplies icon materials, backgrounds and label text for
 * the items GenricIcon shows. Awake keeps the first instance across scene loads, destroys later
 * duplicates and builds paired materials for each texture in itemIcons. The static getters
 * dispatch on the item's exact runtime type. EquipInstance, ShardSlot and ConsumeItem delegate to
 * the item, while "Prefix_Value" currency strings map to fixed slots in the built arrays.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class IconManager : MonoBehaviour
{
	[NonSerialized]
	public static IconManager singleTon;

	public Texture[] itemIcons;
	public Material[] itemMatClip;
	public Material[] itemMat;

	public Texture[] itemTags;

	private int i;

	public virtual void Awake()
	{
		if (!(singleTon != null))
		{
			singleTon = this;
			Inti();
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		else if (singleTon != this)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Builds one soft-clip material and one plain material per icon texture, indexed like
	/// itemIcons; any arrays set in the inspector are replaced.
	/// </summary>
	public virtual void Inti()
	{
		itemMatClip = new Material[itemIcons.Length];
		itemMat = new Material[itemIcons.Length];
		for (i = 0; i < itemMatClip.Length; i++)
		{
			itemMatClip[i] = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
			itemMat[i] = new Material(Shader.Find("Unlit/Transparent"));
			itemMat[i].mainTexture = itemIcons[i];
			itemMatClip[i].mainTexture = itemIcons[i];
		}
	}

	/// <summary>
	/// Only equipment and shards have backgrounds. Strings and all other types get null, which
	/// GenricIcon treats as hide.
	/// </summary>
	public static Material GetIconBg(object item, bool needClip)
	{
		if ((singleTon == null) || !RuntimeServices.ToBool(item))
		{
			return null;
		}

		if (item.GetType() == typeof(EquipInstance))
		{
			EquipInstance tempEq = item as EquipInstance;
			if (!needClip)
				return tempEq.GetIconBgMat();
			else
				return tempEq.GetIconBgMatClip();
		}
		else if (item.GetType() == typeof(ShardSlot))
		{
			ShardSlot tempSlot = item as ShardSlot;
			if (!needClip)
				return tempSlot.GetIconBgMat();
			else
				return tempSlot.GetIconBgMatClip();
		}
		else if (item.GetType() == typeof(string))
		{
			return null;
		}

		return null;
	}

	public static Material GetIcon(object item, bool needClip)
	{
		if ((singleTon == null) || !RuntimeServices.ToBool(item))
		{
			return null;
		}

		if (item.GetType() == typeof(EquipInstance))
		{
			EquipInstance tempEq = item as EquipInstance;
			if (needClip)
				return tempEq.GetMatClip();
			else
			{
				// The unclipped path creates a new Material on every call instead of reusing one.
				Material ccc = new Material(Shader.Find("Unlit/Transparent"));
				ccc.mainTexture = tempEq.GetIcon();
				return ccc;
			}
		}
		else if (item.GetType() == typeof(ShardSlot))
		{
			ShardSlot tempSlot = item as ShardSlot;
			if (needClip)
				return tempSlot.myShardType.GetIconMatClip();
			else
			{
				Material ccc = new Material(Shader.Find("Unlit/Transparent"));
				ccc.mainTexture = tempSlot.myShardType.GetIcon();
				return ccc;
			}
		}
		else if (item.GetType() == typeof(ConsumeItem))
		{
			ConsumeItem iii = item as ConsumeItem;
			return iii.GetIconMat(needClip);
		}
		else if (item.GetType() == typeof(string))
		{
			// Substrings are matched in this order, and the first one found wins: "Money"→0,
			// "Gem"→1, "Xp" or "Exp"→2, "Fuel"→3, "Score"→4, "Ammo"→5, "Badge"→6. itemIcons needs
			// at least seven textures. For example, "Gem_20" returns slot 1, and an unmatched
			// string returns null.
			string iii = item as string;
			if (iii.Contains("Money"))
			{
				if (needClip)
					return singleTon.itemMatClip[0];
				return singleTon.itemMat[0];
			}
			else if (iii.Contains("Gem"))
			{
				if (needClip)
					return singleTon.itemMatClip[1];
				return singleTon.itemMat[1];
			}
			else if (iii.Contains("Xp") || iii.Contains("Exp"))
			{
				if (needClip)
					return singleTon.itemMatClip[2];
				return singleTon.itemMat[2];
			}
			else if (iii.Contains("Fuel"))
			{
				if (needClip)
					return singleTon.itemMatClip[3];
				return singleTon.itemMat[3];
			}
			else if (iii.Contains("Score"))
			{
				if (needClip)
					return singleTon.itemMatClip[4];
				return singleTon.itemMat[4];
			}
			else if (iii.Contains("Ammo"))
			{
				if (needClip)
					return singleTon.itemMatClip[5];
				return singleTon.itemMat[5];
			}
			else if (iii.Contains("Badge"))
			{
				if (needClip)
					return singleTon.itemMatClip[6];
				return singleTon.itemMat[6];
			}

			return null;
		}

		return null;
	}

	/// <summary>
	/// Returns null for every item, so GenricIcon creates no tag widgets.
	/// </summary>
	public static List<Texture> GetIconTag(object item)
	{

		return null;
	}

	public static string GetText(object item)
	{
		return GetText(item, false);
	}

	/// <summary>
	/// For a "Prefix_Value" string, returns the second underscore segment ("Money_150" gives
	/// "150"), or an empty string when there are fewer than two segments. curGet picks the last
	/// change instead of the total for ConsumeItem and ShardSlot. EquipInstance and other types
	/// return null.
	/// </summary>
	public static string GetText(object item, bool curGet)
	{
		if ((singleTon == null) || !RuntimeServices.ToBool(item))
		{
			return string.Empty;
		}

		string temp = null;
		if (item.GetType() == typeof(string))
		{
			string[] infos = System.Text.RegularExpressions.Regex.Split(item as string, "_", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			if (infos.Length >= 2)
				temp = infos[1];
			else
				return string.Empty;
		}
		else if (item.GetType() == typeof(ConsumeItem))
		{
			ConsumeItem iii = item as ConsumeItem;
			if (curGet)
				return string.Empty + iii.curGet;
			else
				return string.Empty + iii.count;
		}
		else if (item.GetType() == typeof(ShardSlot))
		{
			ShardSlot iii = item as ShardSlot;
			if (curGet)
				return string.Empty + iii.myShardLastChange;
			else
				return string.Empty + iii.myShardCount;
		}
		return temp;
	}

	public static string GetLongText(object item)
	{
		return GetLongText(item, string.Empty);
	}

	/// <summary>
	/// Unlike the other getters, this does not check singleTon. A string becomes the localized text
	/// for "_" plus its prefix, then the count, with "+" added unless the count contains "-".
	/// "Gem_20" gives the "_Gem" text plus " +20", and forceCount "-5" gives " -5". Items get " x"
	/// and a count; equipment shows a count only when one is forced.
	/// </summary>
	public static string GetLongText(object item, string forceCount)
	{
		string temp = null;

		if (!RuntimeServices.ToBool(item))
			return string.Empty;
		
		if (item.GetType() == typeof(string))
		{
			string[] infos = System.Text.RegularExpressions.Regex.Split(item as string, "_", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			if (infos.Length >= 2)
			{
				temp = LocLang.GetLocString("_" + infos[0]);
				if (!string.IsNullOrEmpty(forceCount))
				{
					if (!forceCount.Contains("-"))
						temp += " +";
					else
						temp += " ";
					temp += forceCount;
				}
				else
				{
					if (!infos[1].Contains("-"))
						temp += " +";
					else
						temp += " ";
					temp += infos[1];
				}
			}
			else
				return string.Empty;
		}
		else if (item.GetType() == typeof(ConsumeItem))
		{
			temp = (item as ConsumeItem).GetName();
			if (!string.IsNullOrEmpty(forceCount))
				temp += " x" + forceCount;
			else
				temp += " x" + (item as ConsumeItem).count;
		}
		else if (item.GetType() == typeof(EquipInstance))
		{
			temp = (item as EquipInstance).RefleshNguiColorName();
			if (!string.IsNullOrEmpty(forceCount))
				temp += " x" + forceCount;
		}
		else if (item.GetType() == typeof(ShardSlot))
		{
			temp = (item as ShardSlot).CreatAnEquipForDisplay().RefleshNguiColorName();
			if (!string.IsNullOrEmpty(forceCount))
				temp += " x" + forceCount;
		}
		return temp;
	}
}
