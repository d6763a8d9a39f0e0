/*
 * Shows one equipment entry in the strengthen result list. Inti stores the equipment and runs
 * CheckDisplay a frame later, and Update reruns it when world y changes. The first visible check
 * builds the icons and labels through TrueInti. Outside the StaticUIManager borders, unless
 * isBorder is set, myHideWidgets are disabled. Clicking the entry starts the manager's upgrade
 * disassembly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class StrengthenResultDisplayer:MonoBehaviour
{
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
	public UISprite evolutionIcon;
	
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
			if(myTF.position.y>=StaticUIManager.widgetUpBorder || myTF.position.y <=StaticUIManager.widgetDownBorder)
			{
				tempBol = false;
			}
			else
			{
				tempBol = true;
			}
		}
		// intied makes CheckDisplay call TrueInti at most once, so later moves only toggle widget
		// visibility.
		if(tempBol && !intied)
		{
			TrueInti();
		}
		// Comparing with displaying skips the widget loop on frames where visibility has not
		// changed.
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
		yield return null;
		CheckDisplay();
	}
	
	public void TrueInti ()
	{
		intied = true;
		EquipInstance equip = myEquip;
		iconBG.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		icon.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		// A null or invalid equipment gets the placeholder textures on the new materials and blank
		// labels.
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
			// Each info label is a header from GetACutFormString, then a line break, then the
			// value.
			infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLevel)+"\n"+equip.myLevel;
			infoLabel2.text =GlobalFormulaForEquipSystem.GetACutFormString(CSXPProvide)+"\n"+equip.GetExpProvide();
			infoLabel3.text =GlobalFormulaForEquipSystem.GetACutFormString(CSPrice)+"\n"+equip.myDisPrice;
		}
	}
	
	public void LookDetail ()
	{
		// Without equipment there is nothing to show, so no popup opens.
		if (myEquip==null) return ;
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallEquipDisplayer(myEquip,"OK");
	}
	
	public void OnClick ()
	{
		StrengthenManager.singleTon.StartUpgradDisassemble();
	}
	
	public void Main ()
	{
	}
}
