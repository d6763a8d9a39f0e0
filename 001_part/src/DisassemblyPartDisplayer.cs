/*
 * Shows one equipment row in the disassembly list and tracks whether it is selected. Inti stores
 * the equipment and checks visibility after one frame, and Update rechecks only when the y
 * position changes. TrueInti fills the icon and labels the first time the row lies inside the
 * screen borders, and myHideWidgets follow the visible state. Selection is kept in the bg sprite
 * name.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[Serializable]
public class DisassemblyPartDisplayer : MonoBehaviour
{
	public Transform myTF;
	public EquipInstance myEquip;
	
	public float lastY;
	public UIWidget[] myHideWidgets;
	public bool displaying;
	public bool intied;		//数据是不是已经创建了
	public bool isBorder;	//是不是作为边界显示，那么一直要更新

	//下面是显示的内容
	public UITexture iconBG;
	public UITexture icon;
	public Texture iconBGNull;
	public Texture iconNull;	//显示的icon
	public UILabel nameLabel;	//显示的参数1
	public UILabel infoLabel1;	//显示的参数2
	public UILabel infoLabel2;	//显示的参数3
	public UILabel infoLabel3;	//显示的参数4
	public UISprite bg;
	public UISprite evolutionIcon;
	public TurtPosReporter myTurtReporter;
	
	//下面是history遗留的中文文本，要么用Inspector录入中文，要么用TextTranslator组件从Ch版转来
	public static string CSLevel = "Level{l}等级";
	public static string CSXPProvide = "XP Get{l}经验";
	public static string CSPrice = "Price{l}花费";

	/// <summary>
	/// Update never checks a row until its y first differs from lastY, so Inti's own CheckDisplay
	/// call handles a row that starts at that position.
	/// </summary>
	public virtual void  Update (){
		//暂时每帧检测一次是否在屏幕上，当transform与检测边界不符的时候才更新
		if(myTF.position.y != lastY)
		{
			CheckDisplay();
			lastY = myTF.position.y;
		}
	}
	
	public virtual void  SetBorder ( bool bol  ){
		isBorder = bol;
	}
	
	/// <summary>
	/// These are static scratch values shared by all rows; CheckDisplay overwrites them on each
	/// call, so they carry nothing between calls.
	/// </summary>
	static public int i;
	
	static public bool tempBol;

	/// <summary>
	/// Border rows always show; others hide at or past the borders. With borders 1 and -1, a row at
	/// y 0.5 shows and a row at y 1 hides.
	/// </summary>
	public virtual void  CheckDisplay (){
		 if(isBorder) tempBol = true;
		 else if(myTF.position.y >= StaticUIManager.widgetUpBorder || myTF.position.y <= StaticUIManager.widgetDownBorder) tempBol = false;
		 else tempBol = true;
		 
		//如果要显示了，但数据还没初始化则TrueInti
		if(tempBol && !intied) TrueInti();
		//如果显示状态与原有不符更改之
		if(tempBol != displaying)
		{
			displaying = tempBol;
			for(i=0;i<myHideWidgets.Length;i++)
			myHideWidgets[i].enabled = displaying;
		}
	}

	public virtual IEnumerator  Inti ( EquipInstance equip  ){
		myEquip = equip;
		this.gameObject.name = myEquip.GetRarityString(false);
		// Only this advance type key enables the TurtPosReporter, and it gets a fixed index.
		if(myTurtReporter &&(myEquip as EquipInstance).myAdvanceType.key == "Turret_TS_MG_T1")
		{
			myTurtReporter.myIndex = "Upgrade_5";
			myTurtReporter.enabled = true;
		}
		yield return null;
		
		CheckDisplay();
	}

	/// <summary>
	/// intied is set first, and CheckDisplay calls this only while intied is false, so the content
	/// is filled once.
	/// </summary>
	public virtual void  TrueInti (){
		this.intied = true;
		
		EquipInstance temp = myEquip;
		iconBG.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		icon.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		if(temp == null || !temp.isValid)
		{
			//如果传入的对象不符合，显示为空
			iconBG.material.mainTexture =  iconBGNull;
			icon.material.mainTexture =  iconNull;
			nameLabel.text = string.Empty;
			infoLabel1.text = string.Empty;
			infoLabel2.text = string.Empty;
			infoLabel3.text = string.Empty;
		}
		else
		{
			iconBG.material =  myEquip.GetIconBgMatClip();
			icon.material =  myEquip.GetMatClip();
			nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(temp.myColor);
			nameLabel.text = nameLabel.text + temp.RefleshName() + "[-]";
			
			infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLevel) + "\n" + temp.myLevel;
			infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSXPProvide) + "\n" + temp.GetExpProvide();
			infoLabel3.text = GlobalFormulaForEquipSystem.GetACutFormString(CSPrice) + "\n" + temp.myDisPrice;
		}
	}

	public virtual void  LookDetail (){
		if(myEquip != null)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer(myEquip, "OK");
		}
	}

	public virtual void  OnClick (){
		 // The sprite name is the selection flag: unselected rows switch sprite and call DisPart,
		 // and others revert and call UnDisPart.
		 if(bg.spriteName == "newButton_part")
		 {
		 	bg.spriteName = "newButton_part_selected";
		 	PartManagementManager.singleTon.DisPart(myEquip);
		 }
		 else
		 {
		 	bg.spriteName = "newButton_part";
		 	PartManagementManager.singleTon.UnDisPart(myEquip);
		 }
	}

	/// <summary>
	/// Changes only the sprite, without calling PartManagementManager.
	/// </summary>
	public virtual void  DisplayCheck (){
		bg.spriteName = "newButton_part_selected";
	}
	//rarityLevel: 0: rare and below, 1: epic, 2: legend, isCheck: check or uncheck
	public virtual void  ForceCheck ( int rarityLevel , bool isCheck  ){
		if(rarityLevel == 0)
		{
			if(myEquip.myRarity < 2 )
			{
				if(isCheck && bg.spriteName == "newButton_part"
				|| !isCheck && bg.spriteName != "newButton_part")	OnClick();
			}
		}
		else if(rarityLevel == 1)
		{
			if(myEquip.myRarity == 2 )
			{
				if(isCheck && bg.spriteName == "newButton_part"
				|| !isCheck && bg.spriteName != "newButton_part")	OnClick();
			}
		}
		else if(rarityLevel == 2)
		{
			if(myEquip.myRarity == 3 )
			{
				if(isCheck && bg.spriteName == "newButton_part"
				|| !isCheck && bg.spriteName != "newButton_part")	OnClick();
			}
		}
	}
	
	public virtual void  Main (){}
}
