/*
 * Shows a scrollable detail popup for one EquipInstance, which RefleshEquip must set before
 * Reflesh runs. Reflesh fills the title, the icon, tag images cloned from a template, the level
 * bar, and eight property slots read with different keys for "Chassic" parts than for other parts.
 * It then stacks the extra-buff box, the drop-source rows and the description vertically, moving
 * each later block down by amounts derived from text heights and row counts. At the end it enables
 * dragging only for tall content and greys out the upgrade and evolution buttons when they are not
 * allowed. All exits go through manager.ButtonTap, and messageSent limits this to one report.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class PopupEquipDeluxe:	MonoBehaviour{

public PopupManager manager;
public bool messageSent=false;

public EquipInstance myEquip;


public UILabel	titleTextMesh;
public UILabel[]	infoTextMesh;
public UILabel[]	propTextMesh;

public UILabel	eBuffTextMesh;
public Transform eBuffWindow;
public UILabel	descTextMesh;
public Transform descWindow;
public Transform dropLevelWindow;

public GameObject barsObj;
public UILabel	levelRateLabel;
public UIFilledSprite	levelBar;
public UILabel	upgradeButtonLabel;
public UILabel	evolutionButtonLabel;


public GameObject	gotoLevelGroup;

public PopupEquipDeluxeLevelDrop	gotoLevelPrefab;


public LineOfStars	myStars;



public UITexture icon;

public UITexture	tagPrefab;

public UIDraggablePanel myDragPanel;

/// <summary>
/// Static, so this loop counter is shared by every instance and reused by each loop in Reflesh.
/// </summary>
public static int i;





public virtual void ButtonTap(string text){
	if (messageSent) return; messageSent=true;
	manager.ButtonTap(text);
}

public virtual void Close(){
	if (messageSent) return; messageSent=true;
	manager.ButtonTap(string.Empty);
}

public virtual void ToUpgrade(){
	// The flag is checked before the upgrade and set only after it, so one tap performs one
	// upgrade and then closes the popup.
	if (messageSent) return; 
	
	// Dispatches on the base type key: "Chassic" goes to UpgradeTank, "Driver" goes to
	// UpgradeDriver, and anything else goes to UpgradeEquip.
	if (myEquip.myBaseType.key=="Chassic") StrengthenManager.singleTon.UpgradeTank(myEquip);
	else if (myEquip.myBaseType.key=="Driver") StrengthenManager.singleTon.UpgradeDriver(myEquip);
	else StrengthenManager.singleTon.UpgradeEquip(myEquip);

	messageSent=true;	
	manager.ButtonTap(string.Empty);
}

public virtual void ToEvolution(){
	if (messageSent) return; 
	
	// Only "Chassic" parts evolve; for other parts this simply closes the popup.
	if (myEquip.myBaseType.key=="Chassic") StrengthenManager.singleTon.EvolveTank(myEquip);

	messageSent=true;
	manager.ButtonTap(string.Empty);
}

public virtual void Reflesh(string text){

	// Collects the levels that drop this equipment's advance type, for the drop-source rows
	// further down.
	List<LevelData> dropLevels=LevelManager.singleTon.CheckDropContain(myEquip.myAdvanceType.key);

	float levelExpCur=0;
	float levelExpNext=0;
	string eBuffText=null;
	List<string> eBuffList=null;

	titleTextMesh.text=myEquip.RefleshNguiColorName(false);
	icon.material.mainTexture=myEquip.GetBigIcon();

	List<Texture2D> tagTextures=myEquip.myAdvanceType.GetTagTextures();
	if (tagTextures!=null){
		int tagIndex=0;
		foreach (Texture2D aTag in tagTextures){
			// Each tag is a clone of the template under the same parent, placed 45 units below the
			// previous one; the third tag sits at -90. Each clone gets its own new material.
			var iTag=GameObject.Instantiate(tagPrefab) as UITexture;	
			iTag.transform.parent=tagPrefab.transform.parent;
			iTag.transform.localPosition=tagPrefab.transform.localPosition+new Vector3(0,-45,0)*tagIndex;
			iTag.transform.localScale=tagPrefab.transform.localScale;
			iTag.material=new Material(Shader.Find("Unlit/Transparent Colored"));
			iTag.mainTexture=aTag;
			iTag.gameObject.SetActive(true);
			tagIndex++;
		}
	}

	// Progress is shown only while the equipment's level is below the player's. For example, exp
	// 30 of 120 gives a fill of 0.25 and a label of "25%". Otherwise the bar is full and shows
	// "--%".
	if (myEquip.myLevel<PlayerData.singleTon.playerLevel){
		levelExpCur=myEquip.myExp;
		levelExpNext=myEquip.myNextExp;
		levelBar.fillAmount=levelExpCur/levelExpNext;
		levelRateLabel.text=""+Mathf.Floor(levelExpCur/levelExpNext*100)+"%";
	}
	else{
		levelBar.fillAmount=1;
		levelRateLabel.text="--%";
	}

	infoTextMesh[0].text="等级    "+myEquip.myLevel;
	infoTextMesh[1].text="经验    ";

	// The bars are shown only for "Chassic" and "Driver" parts.
	if (myEquip.myBaseType.key=="Chassic" || myEquip.myBaseType.key=="Driver") barsObj.SetActive(true);
	else barsObj.SetActive(false);

	// "Chassic" parts show plain stat keys. Other parts fill the same eight slots with the
	// matching "_mul" or "_add" modifier keys.
	if (myEquip.myBaseType.key=="Chassic"){
		infoTextMesh[2].text="统率    "+myEquip.GetProp("BuildCost");
		infoTextMesh[3].text=LocLang.GetLocString("VehicleType_"+myEquip.GetPropStr("VehicleType"));
		
		propTextMesh[0].text=myEquip.GetAPorpStrForPopupDisplay("damage1");
		propTextMesh[1].text=myEquip.GetAPorpStrForPopupDisplay("HP");
		propTextMesh[2].text=myEquip.GetAPorpStrForPopupDisplay("Armor");
		propTextMesh[3].text=myEquip.GetAPorpStrForPopupDisplay("prc1");
		propTextMesh[4].text=myEquip.GetAPorpStrForPopupDisplay("Speed");
		propTextMesh[5].text=myEquip.GetAPorpStrForPopupDisplay("firerate1");
		propTextMesh[6].text=myEquip.GetAPorpStrForPopupDisplay("range1");
		propTextMesh[7].text=myEquip.GetAPorpStrForPopupDisplay("Dps");
	}
	else{
		infoTextMesh[2].text="";

		infoTextMesh[3].text="";
		
		propTextMesh[0].text=myEquip.GetAPorpStrForPopupDisplay("damage1_mul");
		propTextMesh[1].text=myEquip.GetAPorpStrForPopupDisplay("HP_mul");
		propTextMesh[2].text=myEquip.GetAPorpStrForPopupDisplay("Armor_add");
		propTextMesh[3].text=myEquip.GetAPorpStrForPopupDisplay("prc1_add");
		propTextMesh[4].text=myEquip.GetAPorpStrForPopupDisplay("Speed_add");
		propTextMesh[5].text=myEquip.GetAPorpStrForPopupDisplay("firerate1_mul");
		propTextMesh[6].text=myEquip.GetAPorpStrForPopupDisplay("range1_add");
		propTextMesh[7].text=myEquip.GetAPorpStrForPopupDisplay("Dps_add");
	}
	eBuffText=string.Empty;
	eBuffList=myEquip.GetEBuffDisc(true);
	// Joins the buff descriptions with a newline between each pair, with no leading newline.
	if (eBuffList.Count>0){
		for (i=0;i<eBuffList.Count;i++) {
			if (!string.IsNullOrEmpty(eBuffText)) eBuffText+="\n";
			eBuffText+=eBuffList[i];
		}
	}

	if (!string.IsNullOrEmpty(eBuffText)){
		eBuffTextMesh.text=eBuffText;
		var localScale=eBuffWindow.localScale;
		// The window grows by 24 per unit of the label's relative height; a height of 2 gives
		// 67+48=115.
		localScale.y=67+24*eBuffTextMesh.relativeSize.y;
		eBuffWindow.localScale=localScale;
		// The description block and the drop-source group both move down by 77 plus 24 per unit of
		// height, which is 125 for a height of 2.
		var localPosY=descTextMesh.transform.parent.localPosition.y-(77+24*eBuffTextMesh.relativeSize.y);
		var localPos=descTextMesh.transform.parent.localPosition;
		localPos.y=localPosY;
		descTextMesh.transform.parent.localPosition=localPos;

		var gotolocalPosY=gotoLevelGroup.transform.localPosition.y-(77+24*eBuffTextMesh.relativeSize.y);
		var gotolocalPos=gotoLevelGroup.transform.localPosition;
		gotolocalPos.y=gotolocalPosY;
		gotoLevelGroup.transform.localPosition=gotolocalPos;
	}
	else eBuffTextMesh.transform.parent.gameObject.SetActive(false);


	// The drop-source section is built only for rarity 3 or higher, and only when at least one
	// level or special source exists. Normal levels are listed first, then elite levels, then
	// "muni", "mshop" and "lucky" sources, each row 60 below the previous one.
	if (myEquip.myRarity>=3 && (dropLevels.Count>0 || !string.IsNullOrEmpty(myEquip.myAdvanceType.dropType))){
		PopupEquipDeluxeLevelDrop aLvelObj=null;
		int levelCount=0;
		for (i=0;i<dropLevels.Count;i++){
			if (!dropLevels[i].isEliteLevel) {
				levelCount+=1;
				aLvelObj=GameObject.Instantiate(gotoLevelPrefab) as PopupEquipDeluxeLevelDrop;
				aLvelObj.transform.parent=gotoLevelPrefab.transform.parent;
				aLvelObj.transform.localScale=gotoLevelPrefab.transform.localScale;
				aLvelObj.transform.localPosition=gotoLevelPrefab.transform.localPosition-new Vector3(0,60,0)*(levelCount-1);
				aLvelObj.Inti(dropLevels[i]);
				aLvelObj.gameObject.SetActive(true);
			}
		}
		// For example, two normal levels, one elite level and "mshop" give rows at 0, -60, -120
		// and -180.
		for (i=0;i<dropLevels.Count;i++){
			if (dropLevels[i].isEliteLevel) {
				levelCount+=1;
				aLvelObj=GameObject.Instantiate(gotoLevelPrefab) as PopupEquipDeluxeLevelDrop;
				aLvelObj.transform.parent=gotoLevelPrefab.transform.parent;
				aLvelObj.transform.localScale=gotoLevelPrefab.transform.localScale;
				aLvelObj.transform.localPosition=gotoLevelPrefab.transform.localPosition-new Vector3(0,60,0)*(levelCount-1);
				aLvelObj.Inti(dropLevels[i]);
				aLvelObj.gameObject.SetActive(true);
			}
		}
		if (!string.IsNullOrEmpty(myEquip.myAdvanceType.dropType)){
			if (myEquip.myAdvanceType.dropType.Contains("muni")){
				levelCount+=1;
				aLvelObj=GameObject.Instantiate(gotoLevelPrefab) as PopupEquipDeluxeLevelDrop;
				aLvelObj.transform.parent=gotoLevelPrefab.transform.parent;
				aLvelObj.transform.localScale=gotoLevelPrefab.transform.localScale;
				aLvelObj.transform.localPosition=gotoLevelPrefab.transform.localPosition-new Vector3(0,60,0)*(levelCount-1);
				aLvelObj.Inti("muni");
				aLvelObj.gameObject.SetActive(true);
			}
			if (myEquip.myAdvanceType.dropType.Contains("mshop")){
				levelCount+=1;
				aLvelObj=GameObject.Instantiate(gotoLevelPrefab) as PopupEquipDeluxeLevelDrop;
				aLvelObj.transform.parent=gotoLevelPrefab.transform.parent;
				aLvelObj.transform.localScale=gotoLevelPrefab.transform.localScale;
				aLvelObj.transform.localPosition=gotoLevelPrefab.transform.localPosition-new Vector3(0,60,0)*(levelCount-1);
				aLvelObj.Inti("mshop");
				aLvelObj.gameObject.SetActive(true);
			}
			if (myEquip.myAdvanceType.dropType.Contains("lucky")){
				levelCount+=1;
				aLvelObj=GameObject.Instantiate(gotoLevelPrefab) as PopupEquipDeluxeLevelDrop;
				aLvelObj.transform.parent=gotoLevelPrefab.transform.parent;
				aLvelObj.transform.localScale=gotoLevelPrefab.transform.localScale;
				aLvelObj.transform.localPosition=gotoLevelPrefab.transform.localPosition-new Vector3(0,60,0)*(levelCount-1);
				aLvelObj.Inti("lucky");
				aLvelObj.gameObject.SetActive(true);
			}
		}
		// One extra row of height is added on top of the listed rows. With 4 rows, levelCount
		// becomes 5, so the window is 300 high and the description moves down by 310.
		levelCount+=1;
		var sy=60*levelCount;
		var localScale=dropLevelWindow.localScale;
		localScale.y=sy;
		dropLevelWindow.localScale=localScale;
		var localPosY=descTextMesh.transform.parent.localPosition.y-(60*levelCount+10);
		var localPos=descTextMesh.transform.parent.localPosition;
		localPos.y=localPosY;
		descTextMesh.transform.parent.localPosition=localPos;
	}
	else gotoLevelGroup.SetActive(false);

	// eBuffText is reused here to hold the description text.
	eBuffText=myEquip.GetEquipInfoText();
	if (!string.IsNullOrEmpty(eBuffText)){
		descTextMesh.text=eBuffText;
		var localScale=descWindow.localScale;
		localScale.y=67+24*descTextMesh.relativeSize.y;
		descWindow.localScale=localScale;
	}
	else descTextMesh.transform.parent.gameObject.SetActive(false);

	myStars.CreatStar(myEquip.myRarity);
	// The bounds are recalculated after all the resizing and moving above, so that the 660 height
	// test sees the final layout.
	myDragPanel.ReCalculateTheFuckingBounds();
	myDragPanel.enabled=myDragPanel.bounds.size.y>660;

	// Without an evolution button, the upgrade button is centred at x=0.
	if (myEquip.myBaseType.key!="Chassic"){
		evolutionButtonLabel.transform.parent.gameObject.SetActive(false);
		var pos=upgradeButtonLabel.transform.parent.localPosition;
		pos.x=0;
		upgradeButtonLabel.transform.parent.localPosition=pos;
	}

	// Upgrade is disabled when the part's level has reached the player level, or CheckPartbelong
	// fails, or the loaded scene name is not contained in "PartManagementUnitAssembly", or the
	// friend-units sub camera is active.
	if (myEquip.myLevel>=PlayerData.singleTon.playerLevel || !PlayerData.singleTon.CheckPartbelong(myEquip) || !"PartManagementUnitAssembly".Contains(Application.loadedLevelName) || FriendUnitsDisplayer.singleTon.subCamera.activeSelf){
		upgradeButtonLabel.color=Color.grey;
		upgradeButtonLabel.transform.parent.collider.enabled=false;
	}
	// Evolution uses the same checks, except that its first test is whether evolutionLevel has
	// reached evolutionLevelMax.
	if (myEquip.evolutionLevel>=myEquip.evolutionLevelMax || !PlayerData.singleTon.CheckPartbelong(myEquip) || !"PartManagementUnitAssembly".Contains(Application.loadedLevelName) || FriendUnitsDisplayer.singleTon.subCamera.activeSelf){
		evolutionButtonLabel.color=Color.grey;
		evolutionButtonLabel.transform.parent.collider.enabled=false;
	}
	
}

/// <summary>
/// Must be called before Reflesh, which reads myEquip throughout.
/// </summary>
public virtual void RefleshEquip(EquipInstance equip){
	myEquip = equip;
}




public virtual void ChangeTitle(string text){}
public virtual void ChangeInfo(string text){}


}
