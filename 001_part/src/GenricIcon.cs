/*
 * Shows a reward or inventory item as an icon with a background, a count label and optional tags,
 * all cloned from one hidden template instance. The first instance to wake becomes the template
 * and hides itself, and IntiAnIcon clones it under a parent. The web-format overloads turn server
 * reward data into an item object: a currency string such as "Money_150", a ShardSlot, a
 * ConsumeItem or an EquipInstance. They also set a forced label, then call Inti, which asks
 * IconManager for materials and text. Clicking opens a popup that matches the item's exact type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GenricIcon : MonoBehaviour
{
	[NonSerialized]
	public static GenricIcon singleTon;
	public object myItem;
	public UITexture iconBG;
	public UITexture icon;
	public UILabel info;
	public string forceInfo;

	public bool needLongInfo;
	public string longInfo;

	public bool isCurGet;

	public bool noPopup;

	public List<UITexture> tagList = new List<UITexture>();

	public virtual void Awake()
	{
		// A clone wakes with the template already set, so it returns here and stays visible.
		if ((singleTon != null))
		{
			return;
		}
		singleTon = this;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Static scratch values shared by every instance; they hold no per-icon state.
	/// </summary>
	[NonSerialized]
	public static Material tempMat;

	[NonSerialized]
	public static string tempStr;

	[NonSerialized]
	public static int i;

	/// <summary>
	/// Returns null until a template has woken. The clone is parented to tf, its own layer and its
	/// three widgets' layers are copied from tf, and its scale and position are reset before it is
	/// shown.
	/// </summary>
	public static GenricIcon IntiAnIcon(Transform tf)
	{
		if ((singleTon == null))
		{
			return null;
		}
		GenricIcon genricIcon = UnityEngine.Object.Instantiate(singleTon) as GenricIcon;
		genricIcon.transform.parent = tf;
		genricIcon.gameObject.layer = tf.gameObject.layer;
		genricIcon.iconBG.gameObject.layer = tf.gameObject.layer;
		genricIcon.icon.gameObject.layer = tf.gameObject.layer;
		genricIcon.info.gameObject.layer = tf.gameObject.layer;
		genricIcon.transform.localScale = Vector3.one;
		genricIcon.transform.localPosition = Vector3.zero;
		genricIcon.gameObject.SetActive(true);
		return genricIcon;
	}

	[NonSerialized]
	public static string[] tempStrs;

	/// <summary>
	/// Returns the first reward key found, checked in the fixed order shown, so money wins over gem
	/// and so on; returns an empty string when none is present.
	/// </summary>
	public static string SearchAAwardFromWebHash(Hashtable hash)
	{
		if (hash.ContainsKey("money"))
		{
			return "money";
		}
		if (hash.ContainsKey("gem"))
		{
			return "gem";
		}
		if (hash.ContainsKey("sp"))
		{
			return "sp";
		}
		if (hash.ContainsKey("bp"))
		{
			return "bp";
		}
		if (hash.ContainsKey("exp"))
		{
			return "exp";
		}
		if (hash.ContainsKey("parts"))
		{
			return "parts";
		}
		if (hash.ContainsKey("chips"))
		{
			return "chips";
		}
		if (hash.ContainsKey("props"))
		{
			return "props";
		}
		if (hash.ContainsKey("badge"))
		{
			return "badge";
		}
		return string.Empty;
	}

	/// <summary>
	/// Content needs at least two characters. A "C_" prefix yields the player's ShardSlot for that
	/// part name, left null if the library lacks the name. "P_" yields the ConsumeItem. Anything
	/// else gives an EquipInstance filled from the library entry, or a blank one if the entry is
	/// absent. The single-space forceInfo shows a blank label instead of the item's own count.
	/// </summary>
	public virtual void IntiFromWebFormat(string Content, bool needClip)
	{
		object tempObj = null;
		if (Content.Substring(0, 2) == "C_")
		{
			tempStr = Content.Substring(2, Content.Length - 2);
			if (RandomEquipManager.singleTon.equipLibrary.ContainsKey(tempStr))
			{
				ShardSlot tempSlot = PlayerData.singleTon.partShardsDic[tempStr];
				tempObj = tempSlot;
			}
		}
		else if (Content.Substring(0, 2) == "P_")
		{
			tempStr = Content.Substring(2, Content.Length - 2);
			ConsumeItem tempItem = ItemManager.singleTon.myItemDic[tempStr];
			tempObj = tempItem;
		}
		else
		{
			EquipInstance tempEquip = new EquipInstance();
			if (RandomEquipManager.singleTon.equipLibrary.ContainsKey(Content))
			{
				tempEquip.IntiDataFromWeb(string.Empty, RuntimeServices.Coerce(RandomEquipManager.singleTon.equipLibrary[Content], typeof(Hashtable)) as Hashtable, true);
			}
			tempObj = tempEquip;
		}
		forceInfo = " ";
		Inti(tempObj, needClip);
	}

	/// <summary>
	/// Currency keys become "Prefix_Value" strings, with the value used as the label. Chip and prop
	/// values read "name,count": the count becomes the label, or a blank space when it is missing.
	/// An unknown key leaves the item null and the label empty.
	/// </summary>
	public virtual void IntiFromWebFormat(string key, string Content, bool needClip)
	{
		object tempObj = null;
		forceInfo = string.Empty;
		if (key == "money")
		{
			tempObj = ("Money_" + Content) as string;
			forceInfo = Content;
		}
		else if (key == "gem")
		{
			tempObj = ("Gem_" + Content) as string;
			forceInfo = Content;
		}
		else if (key == "sp")
		{
			tempObj = ("Fuel_" + Content) as string;
			forceInfo = Content;
		}
		else if (key == "bp")
		{
			tempObj = ("Ammo_" + Content) as string;
			forceInfo = Content;
		}
		else if (key == "exp")
		{
			tempObj = ("Exp_" + Content) as string;
			forceInfo = Content;
		}
		else if (key == "badge")
		{
			tempObj = ("Badge_" + Content) as string;
			forceInfo = Content;
		}
		else if (key == "parts" || key == "teqps")
		{
			EquipInstance tempEquip = new EquipInstance();
			if (RandomEquipManager.singleTon.equipLibrary.ContainsKey(Content))
			{
				tempEquip.IntiDataFromWeb(string.Empty, RuntimeServices.Coerce(RandomEquipManager.singleTon.equipLibrary[Content], typeof(Hashtable)) as Hashtable, true);
			}
			tempObj = tempEquip;
		}
		else if (key == "chips" || key == "tchips")
		{
			tempStrs = System.Text.RegularExpressions.Regex.Split(Content, ",", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			if (RandomEquipManager.singleTon.equipLibrary.ContainsKey(tempStrs[0]))
			{
				ShardSlot tempSlot = PlayerData.singleTon.partShardsDic[tempStrs[0]];
				tempObj = tempSlot;
			}
			if (tempStrs.Length > 1)
				forceInfo = tempStrs[1];
			else
				forceInfo = " ";
		}
		else if (key == "props")
		{
			tempStrs = System.Text.RegularExpressions.Regex.Split(Content, ",", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			ConsumeItem tempItem = ItemManager.singleTon.myItemDic[tempStrs[0]];

			tempObj = tempItem;
			if (tempStrs.Length > 1)
				forceInfo = tempStrs[1];
			else
				forceInfo = " ";
		}

		// Numeric labels are floored, so "150.7" becomes "150"; non-numeric text such as a single
		// space passes through unchanged.
		float tempInt;
		if (float.TryParse(forceInfo, out tempInt))
			forceInfo = string.Empty + Mathf.Floor(tempInt);
		Inti(tempObj, needClip);
	}

	public virtual void Inti(object obj, bool needClip)
	{
		// forceInfo is read but never reset here, so a direct call made after a web-format call
		// keeps the earlier forced label.
		myItem = obj;

		// Each tag got its own new material, so both the material and its object are destroyed
		// before the list is cleared.
		for (i = tagList.Count - 1; i >= 0; i--)
			if (tagList[i] != null)
			{
				Destroy(tagList[i].material);
				Destroy(tagList[i].gameObject);
			}
		tagList.Clear();

		if ((iconBG != null))
		{
			tempMat = IconManager.GetIconBg(obj, needClip);
			if (tempMat != null)
			{
				iconBG.material = tempMat;
				iconBG.gameObject.SetActive(false);
				iconBG.gameObject.SetActive(true);
			}
			else
				iconBG.gameObject.SetActive(false);
		}
		if ((icon != null))
		{
			tempMat = IconManager.GetIcon(obj, needClip);
			if (tempMat != null)
			{
				icon.material = tempMat;
				icon.gameObject.SetActive(false);
				icon.gameObject.SetActive(true);
			}
			else
				icon.gameObject.SetActive(false);
		}

		// A non-empty forceInfo wins over IconManager text; a null or empty result from GetText
		// hides the label.
		if (info != null)
			if (!string.IsNullOrEmpty(forceInfo))
			{
				info.text = forceInfo;
				info.gameObject.SetActive(true);
			}
			else
			{
				tempStr = IconManager.GetText(obj, isCurGet);
				if (!string.IsNullOrEmpty(tempStr))
				{
					info.text = tempStr;
					info.gameObject.SetActive(true);
				}
				else
					info.gameObject.SetActive(false);
			}

		if (needLongInfo)
			longInfo = IconManager.GetLongText(obj, forceInfo);

		// Only the first tag texture is used. It goes on a copy of icon, offset -10 on z, at one
		// fifth scale, with its own new material.
		List<Texture> tagss = IconManager.GetIconTag(obj);
		if ((tagss != null) && tagss.Count > 0)
		{
			UITexture tempTex = Instantiate(icon) as UITexture;
			tempTex.transform.parent = icon.transform.parent;
			tempTex.transform.localPosition = icon.transform.localPosition + new Vector3(0, 0, -10);
			tempTex.transform.localScale = icon.transform.localScale * 0.2f;
			tempTex.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			tempTex.mainTexture = tagss[0];
			tagList.Add(tempTex);
		}
	}

	public virtual void Inti(object obj, bool needClip, string myName)
	{
		Inti(obj, needClip);
		gameObject.name = myName;
	}

	/// <summary>
	/// myItem must have been set by Inti before a click unless noPopup is on. Types are compared
	/// exactly, so subclasses and currency strings open nothing. A ShardSlot is shown through a
	/// display EquipInstance that it creates.
	/// </summary>
	public virtual void OnClick()
	{
		if (noPopup)
			return;

		if (myItem.GetType() == typeof(EquipInstance))
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer(myItem as EquipInstance, "OK");
		}
		else if (myItem.GetType() == typeof(ShardSlot))
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer((myItem as ShardSlot).CreatAnEquipForDisplay(), "OK");
		}
		else if (myItem.GetType() == typeof(ConsumeItem))
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallItem((myItem as ConsumeItem).key);
		}
	}
}
