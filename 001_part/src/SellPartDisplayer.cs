/*
 * Shows one equipment part as a row in a sell list and fills its content only when the row first
 * becomes visible. Update watches the row's vertical position and the part's new-value flag. Inti
 * swaps in a part, clears the ready flag and waits a frame before CheckDisplay. CheckDisplay
 * decides visibility from the UI manager's borders, calls TrueInti once per assigned part, and
 * toggles the hidden widgets only when visibility changes. A click flips the row between
 * unselected and selected and tells the part manager to add or remove the part from the sell set;
 * ForceCheck does the same for a whole rarity band.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Collections;

[Serializable]
public class SellPartDisplayer : MonoBehaviour
{
	public Transform myTF;
	public EquipInstance myEquip;
	/// <summary>
	/// Last y position seen; CheckDisplay reruns only when the current y differs from it.
	/// </summary>
	public float lastY;
	public UIWidget[] myHideWidgets;
	/// <summary>
	/// Visibility last applied to myHideWidgets; comparing against it keeps widgets from being
	/// re-enabled every check.
	/// </summary>
	public bool displaying;
	/// <summary>
	/// Cleared by Inti and set by TrueInti, so content is built once per assigned part and only
	/// after the row is visible.
	/// </summary>
	public bool intied;
	/// <summary>
	/// When set, the row counts as visible whatever its position.
	/// </summary>
	public bool isBorder;
	public UITexture iconBG;
	public UITexture icon;
	public Texture iconBGNull;
	public Texture iconNull;
	public UILabel nameLabel;
	public UILabel priceLabel;
	public UILabel levelLabel;
	public UILabel[] infoLabel;
	public UISprite bg;
	public GameObject[] btnBg;

	[NonSerialized]
	public static int i = 0;

	[NonSerialized]
	public static bool tempBol = default(bool);

	public virtual void Update()
	{
		if (myTF.position.y != lastY)
		{
			// Any movement, such as scrolling the list, triggers a visibility check.
			CheckDisplay();
			lastY = myTF.position.y;
		}
		if ((myEquip != null) && myEquip.isValid && myEquip.isNewValue)
		{
			// Inti clears isNewValue on the current part before replacing it, so this coroutine
			// starts once per new value rather than every frame.
			StartCoroutine(Inti(myEquip));
		}
	}

	public virtual IEnumerator Inti(EquipInstance equip)
	{
		intied = false;
		if (myEquip != null)
		{
			myEquip.isNewValue = false;
		}
		myEquip = equip;
		name = myEquip.GetRarityString(false);
		// Waits one frame before checking visibility with the new part.
		yield return null;
		CheckDisplay();
	}

	[NonSerialized]
	public static string CSLevel = "Level{l}等级";

	[NonSerialized]
	public static string CSIPCost = "IP{l}统率";

	[NonSerialized]
	public static string CSPrice = "Price{l}售价";

	[NonSerialized]
	public static string CSFirePower = "DPS{l}秒伤";

	[NonSerialized]
	public static string CSHP = "HP{l}耐久";

	public virtual void SetBorder(bool bol)
	{
		isBorder = bol;
	}

	public virtual void CheckDisplay()
	{
		if (isBorder)
		{
			tempBol = true;
		}
		else if ((myTF.position.y >= StaticUIManager.widgetUpBorder) || (myTF.position.y <= StaticUIManager.widgetDownBorder))
		{
			tempBol = false;
		}
		else
		{
			tempBol = true;
		}
		if (tempBol && !intied)
		{
			TrueInti();
		}
		if (tempBol != displaying)
		{
			displaying = tempBol;
			for (i = 0; i < myHideWidgets.Length; i++)
			{
				myHideWidgets[i].enabled = displaying;
			}
		}
	}

	public virtual void TrueInti()
	{
		intied = true;
		EquipInstance equip = myEquip;
		// Fresh materials are made on every fill; for a valid part they are replaced by the part's
		// own clip materials below.
		iconBG.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		icon.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		if ((equip == null) || !equip.isValid)
		{
			iconBG.material.mainTexture = iconBGNull;
			icon.material.mainTexture = iconNull;
			nameLabel.text = string.Empty;
			priceLabel.text = string.Empty;
			levelLabel.text = string.Empty;
			infoLabel[0].text = string.Empty;
			infoLabel[1].text = string.Empty;
			infoLabel[2].text = string.Empty;
		}
		else
		{
			iconBG.material = myEquip.GetIconBgMatClip();
			icon.material = myEquip.GetMatClip();
			nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
			nameLabel.text = nameLabel.text + equip.RefleshName() + "[-]";
			priceLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSPrice) + "\n" + equip.GetMoneyForSell();
			levelLabel.text = LocLang.GetLocString("_Level") + "\n" + equip.myLevel;
			// A chassis shows HP and DPS in the first two labels; the '[00ff00]' tag is stripped
			// and each double space becomes a line break.
			if (equip.myBaseType.key == "Chassic")
			{
				infoLabel[0].text = equip.GetAPorpStrForPopupDisplay("HP").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
				infoLabel[1].text = equip.GetAPorpStrForPopupDisplay("Dps").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
				infoLabel[2].text = string.Empty;
			}
			else
			{
				System.Collections.Generic.List<string> list = equip.GetPorpStrListForPopupDisplay();
				// Fills only as many labels as both sides allow; with fewer strings, remaining
				// labels are blanked.
				for (var i = 0; i < infoLabel.Length; i++)
				{
					infoLabel[i].text = (i < list.Count) ? list[i].Replace("[00ff00]", string.Empty).Replace("  ", "\n") : string.Empty;
				}
			}
		}
	}

	public virtual void LookDetail()
	{
		if (myEquip != null)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer(myEquip, "OK");
		}
	}

	public virtual void OnClick()
	{
		// The sprite name itself holds the selected state, so the manager's sell set and the
		// sprite change together.
		if (bg.spriteName == "newButton_part")
		{
			bg.spriteName = "newButton_part_selected";
			btnBg[0].SetActive(false);
			btnBg[1].SetActive(true);
			PartManagementManager.singleTon.SellPart(myEquip);
		}
		else
		{
			bg.spriteName = "newButton_part";
			btnBg[0].SetActive(true);
			btnBg[1].SetActive(false);
			PartManagementManager.singleTon.UnSellPart(myEquip);
		}
	}

	/// <summary>
	/// Bands: 0 matches rarity below 2, 1 matches rarity 2, 2 matches rarity 3; any other value
	/// does nothing. OnClick runs only when the state differs from isCheck, e.g. isCheck true on an
	/// unselected row selects it and calls SellPart.
	/// </summary>
	public virtual void ForceCheck(int rarityLevel, bool isCheck)
	{
		if (rarityLevel == 0)
		{
			if (myEquip.myRarity < 2)
			{
				if ((isCheck && (bg.spriteName == "newButton_part")) || (!isCheck && (bg.spriteName != "newButton_part")))
				{
					OnClick();
				}
			}
		}
		else if (rarityLevel == 1)
		{
			if (myEquip.myRarity == 2)
			{
				if ((isCheck && (bg.spriteName == "newButton_part")) || (!isCheck && (bg.spriteName != "newButton_part")))
				{
					OnClick();
				}
			}
		}
		else if (rarityLevel == 2)
		{
			if (myEquip.myRarity == 3)
			{
				if ((isCheck && (bg.spriteName == "newButton_part")) || (!isCheck && (bg.spriteName != "newButton_part")))
				{
					OnClick();
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
