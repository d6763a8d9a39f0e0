/*
 * Fills a preview panel for one part on the upgrade screen. The first Inti predicts the result of
 * gaining expGot experience and shows current and expected level and experience before the
 * property text for the expected level. The second Inti compares the part with another, showing
 * each value with the other's after a green arrow. A null part shows only the no-part group.
 * PanelReflesh then re-activates the panel, and LookDetail opens the part popup or passes the tap
 * on as a click.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

[Serializable]
public class UpgradeEmulator : MonoBehaviour
{
	public Transform myTF;
	public EquipInstance myEquip;
	public UITexture iconBG;
	public UITexture icon;
	public Texture iconBGNull;
	public Texture iconNull;
	public UILabel nameLabel;
	public UILabel infoLabel;
	public GameObject sellingCheck;
	public TextMesh noPartLabel;
	public bool intied;
	public GameObject part_yes_group;
	public GameObject part_no_group;
	public GameObject myPanel;

	[NonSerialized]
	public static string CSLevel = "Level  {l}等级  ";

	[NonSerialized]
	public static string CSXP = "XP  {l}经验  ";

	public virtual void Inti(EquipInstance equip, int expGot)
	{
		myEquip = equip;
		if (equip == null)
		{
			HaveDisplayPart(false);
		}
		else
		{
			// x is the expected level and y the experience progress inside that level, as read
			// below.
			Vector2 expectedLevelAndCurrentProgress = myEquip.ExpectLevelWithExpGet(expGot);
			string propStr = myEquip.CountPropWithExpectLevel((int)expectedLevelAndCurrentProgress.x);
			iconBG.material = new Material(Shader.Find("Unlit/Transparent"));
			icon.material = new Material(Shader.Find("Unlit/Transparent"));
			if ((equip == null) || !equip.isValid)
			{
				iconBG.material.mainTexture = iconBGNull;
				icon.material.mainTexture = iconNull;
				infoLabel.text = string.Empty;
			}
			else
			{
				HaveDisplayPart(true);
				iconBG.material.mainTexture = equip.GetIconBg();
				icon.material.mainTexture = equip.GetIcon();
				nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
				nameLabel.text = nameLabel.text + equip.RefleshName() + "[-]";
				infoLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLevel, "{l}", GlobalOption.langIndex);
				// Parts set up from web data show only current level, maximum and experience rate,
				// with no prediction.
				if (myEquip.isIntiFromWeb)
				{
					infoLabel.text = infoLabel.text + (string.Empty + myEquip.myLevel + "/" + myEquip.myMaxLevel + "\n");
				}
				else
				{
					// E.g. level 3, maximum 10 and expected level 5 give "3/10", the separator
					// mark, then "5/10".
					infoLabel.text = infoLabel.text + (string.Empty + myEquip.myLevel + "/" + myEquip.myMaxLevel + " \uE805 " + expectedLevelAndCurrentProgress.x + "/" + myEquip.myMaxLevel + "\n");
				}
				infoLabel.text = infoLabel.text + GlobalFormulaForEquipSystem.GetACutFormString(CSXP, "{l}", GlobalOption.langIndex);
				if (myEquip.isIntiFromWeb)
				{
					infoLabel.text = infoLabel.text + (string.Empty + myEquip.myExpRate + "\n");
				}
				else if ((myEquip.myLevel >= RandomEquipManager.singleTon.levelNeedExp.Length) || (myEquip.myLevel >= myEquip.myMaxLevel))
				{
					infoLabel.text = infoLabel.text + "MAX\n";
				}
				else
				{
					infoLabel.text = infoLabel.text + (string.Empty + myEquip.myExp + "/" + RandomEquipManager.singleTon.levelNeedExp[myEquip.myLevel] + " \uE805 ");
					// The same bound for the expected level before it indexes levelNeedExp.
					if ((expectedLevelAndCurrentProgress.x >= RandomEquipManager.singleTon.levelNeedExp.Length) || (expectedLevelAndCurrentProgress.x >= myEquip.myMaxLevel))
					{
						infoLabel.text = infoLabel.text + "MAX\n";
					}
					else
					{
						infoLabel.text = infoLabel.text + (string.Empty + expectedLevelAndCurrentProgress.y + "/" + RandomEquipManager.singleTon.levelNeedExp[(int)expectedLevelAndCurrentProgress.x] + "\n");
					}
				}
				infoLabel.text = infoLabel.text + propStr;
			}
			PanelReflesh();
		}
	}

	public virtual void Inti(EquipInstance equip, EquipInstance anotherEquip)
	{
		myEquip = equip;
		if (equip == null)
		{
			HaveDisplayPart(false);
		}
		else
		{
			string propStr = myEquip.CompareWithAnother(anotherEquip);
			iconBG.material = new Material(Shader.Find("Unlit/Transparent"));
			icon.material = new Material(Shader.Find("Unlit/Transparent"));
			if ((equip == null) || !equip.isValid)
			{
				iconBG.material.mainTexture = iconBGNull;
				icon.material.mainTexture = iconNull;
				infoLabel.text = string.Empty;
			}
			else
			{
				HaveDisplayPart(true);
				iconBG.material.mainTexture = equip.GetIconBg();
				icon.material.mainTexture = equip.GetIcon();
				nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
				nameLabel.text = nameLabel.text + equip.RefleshName() + "[-]";
				infoLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLevel, "{l}", GlobalOption.langIndex);
				infoLabel.text = infoLabel.text + (string.Empty + myEquip.myLevel + "/" + myEquip.myMaxLevel + " [00ff00]→ " + anotherEquip.myLevel + "/" + anotherEquip.myMaxLevel + "[-]\n");
				infoLabel.text = infoLabel.text + GlobalFormulaForEquipSystem.GetACutFormString(CSXP, "{l}", GlobalOption.langIndex);
				infoLabel.text = infoLabel.text + (string.Empty + myEquip.myExpRate + " [00ff00]→ " + anotherEquip.myExpRate + "[-]\n");
				infoLabel.text = infoLabel.text + propStr;
			}
			PanelReflesh();
		}
	}

	public virtual void PanelReflesh()
	{
		// Turning the panel off and on runs its disable and enable handlers again after the
		// content changed.
		myPanel.SetActive(false);
		myPanel.SetActive(true);
	}

	public virtual void LookDetail()
	{
		if ((myEquip != null) && myEquip.isValid)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer(myEquip, "OK");
		}
		else
		{
			// With no valid part, the tap is sent as an OnClick message with true to this object's
			// own components.
			gameObject.SendMessage("OnClick", true);
		}
	}

	public virtual void HaveDisplayPart(bool bol)
	{
		// The two groups are always set to opposite states.
		part_yes_group.SetActive(bol);
		part_no_group.SetActive(!bol);
	}

	public virtual void Main()
	{
	}
}
