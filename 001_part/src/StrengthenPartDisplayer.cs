/*
 * Shows one equipment entry in a scrolling strengthen list and lets the player mark it for
 * disassembly. Inti stores the equipment and runs CheckDisplay a frame later, and Update reruns it
 * whenever world y changes. CheckDisplay builds the icons and labels through TrueInti on the first
 * visible check, and it toggles myHideWidgets when visibility changes. The two btnBg objects show
 * the unchecked and checked state, which OnClick keeps in step with StrengthenManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class StrengthenPartDisplayer:MonoBehaviour
{
	/// <summary>
	/// These scratch values are shared by all instances and are rewritten on every CheckDisplay
	/// call.
	/// </summary>
	public static int i;
	public static bool tempBol;
	public Transform myTF;
	public EquipInstance myEquip;
	public float lastY = 0.0f;
	public UIWidget[] myHideWidgets;
	public bool displaying = false;
	public bool intied = false;
	public bool isBorder = false;
	public UITexture iconBG;
	public UITexture icon;
	public Texture iconBGNull;
	public Texture iconNull;
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public UILabel infoLabel3;
	public static string CSLevel = "Level{l}等级";
	public static string CSXPProvide = "XP Get{l}经验";
	public static string CSPrice = "Price{l}花费";
	public GameObject[] btnBg;//0是未选中，1是已选中
	public UISprite evolutionIcon;
	public TurtPosReporter myTurtReporter;
	
	public void Update ()
	{
		if(myTF.position.y!=lastY)
		{
			//负责使在外层的隐藏
			CheckDisplay();
			lastY=myTF.position.y;
		}
	}
	
	public  void SetBorder (bool  bol)
	{
		isBorder=bol;
	}
	
	public void CheckDisplay ()
	{
		if(isBorder)
		{
			tempBol = true;
		}
		else
		{
			// Both borders are exclusive, so a y exactly equal to either one counts as outside and
			// hides the entry.
			if(myTF.position.y>=StaticUIManager.widgetUpBorder || myTF.position.y <=StaticUIManager.widgetDownBorder)
			{
				tempBol = false;
			}
			else
			{
				tempBol = true;
			}
		}
		if(tempBol && !intied)
		{
			TrueInti();
		}
		if(tempBol!=displaying)
		{
			displaying=tempBol;
			i=0;
			while(i < myHideWidgets.Length)
			{
				myHideWidgets[i].enabled = displaying;
				i++;
			}
		}
	}
	
	public IEnumerator Inti (EquipInstance  equip)
	{
		myEquip = equip;
		
		name = myEquip.GetRarityString(false);
		
		// Only this turret key turns on the position reporter, with index Upgrade_5.
		if (myEquip.myAdvanceType.key == "Turret_TS_MG_T1")
		{
			myTurtReporter.myIndex = "Upgrade_5";
			myTurtReporter.enabled = true;
		}
		
		yield return null;

		CheckDisplay();
	}
	
	public void TrueInti ()
	{
		intied = true;
		EquipInstance equip = myEquip;
		// New soft-clip materials are set first, and the valid branch then replaces them with the
		// equipment's own.
		iconBG.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		icon.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		if (equip==null||!equip.isValid)
		{
			iconBG.material.mainTexture = iconBGNull;
			icon.material.mainTexture = iconNull;
			nameLabel.text = string.Empty;
			infoLabel1.text =string.Empty;
			infoLabel2.text = string.Empty;
			infoLabel3.text = string.Empty;
		}
		else
		{
			iconBG.material = myEquip.GetIconBgMatClip();
			icon.material = myEquip.GetMatClip();
			nameLabel.text = equip.RefleshNguiColorName(false);
			infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLevel)+"\n"+equip.myLevel;
			infoLabel2.text =GlobalFormulaForEquipSystem.GetACutFormString(CSXPProvide)+"\n"+equip.GetExpProvide();
			infoLabel3.text =GlobalFormulaForEquipSystem.GetACutFormString(CSPrice)+"\n"+equip.myDisPrice;
		}
	}
	
	public void LookDetail ()
	{
		if (myEquip==null) return ;
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallEquipDisplayer(myEquip,"OK");
	}
	
	public void OnClick ()
	{
		if(btnBg[0].activeSelf)
		{
			// The entry turns checked only when DisPart returns true, while unchecking always
			// calls UnDisPart.
			if(StrengthenManager.singleTon.DisPart(myEquip))
			{
				btnBg[0].SetActive(false);
				btnBg[1].SetActive(true);
			}
		}
		else
		{
			btnBg[0].SetActive(true);
			btnBg[1].SetActive(false);
			StrengthenManager.singleTon.UnDisPart(myEquip);
		}
	}
	
	public void DisplayCheck ()
	{
		btnBg[0].SetActive(false);
		btnBg[1].SetActive(true);
	}
	
	public void ForceCheck (int rarityLevel,bool isCheck)
	{
		// rarityLevel is offset by one, so rarityLevel 2 matches myRarity 3. With isCheck true,
		// only unchecked entries are clicked, and with false only checked ones.
		if(myEquip.myRarity==rarityLevel+1 && isCheck==btnBg[0].activeSelf)
		{
			OnClick();
		}
	}

	
	public void Main ()
	{
	}
}
