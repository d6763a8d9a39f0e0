/*
 * Drives one row in the equipment popup's list of drop sources. Inti(LevelData) fills the row for
 * a level, showing its name, elite mark, remaining daily runs or lock state. Inti(string) fills
 * the row for the "lucky", "muni" or "mshop" sources. ClickButton closes the owning window and the
 * award display, then loads a scene: "Elite" for elite levels, "LevelSelect" with global selection
 * set for normal levels, or a shop scene chosen by myKey when no level was set.
 */
using System;
using UnityEngine;



[System.Serializable]
public class PopupEquipDeluxeLevelDrop:	MonoBehaviour{
private LevelData myLevel;
public string myKey;

public GameObject	myWindow;

public UILabel	myDropLevelLabel;
public UILabel	myDropLevelLeftLabel;
public GameObject	nyGoToButton;


public virtual void Inti(LevelData level){
	myLevel=level;
	myDropLevelLabel.text=myLevel.GetLevelName();
	if (myLevel.isEliteLevel) myDropLevelLabel.text="(精英)"+myDropLevelLabel.text;
	// A normal level needs only theLevelPlayable. An elite level also needs theEliteLevelPlayable
	// and a player level of 15 or more, so at level 14 an elite row shows as locked and its button
	// is hidden.
	if (myLevel.theLevelPlayable && (!myLevel.isEliteLevel || (myLevel.theEliteLevelPlayable && PlayerData.singleTon.playerLevel>=15))){
		// The "{meow}" placeholder is replaced by the remaining count, coloured green; a count of
		// zero is shown as a red 0.
		if (myLevel.theLevelBattleCountsRemain>0) myDropLevelLeftLabel.text="今日剩余[00ff00]{meow}[-]次".Replace("{meow}",""+myLevel.theLevelBattleCountsRemain);
		else myDropLevelLeftLabel.text="今日剩余[ff0000]0[-]次";
	}
	else {
		myDropLevelLeftLabel.text="未解锁";
		nyGoToButton.gameObject.SetActive(false);
	}
}

public virtual void Inti(string str){
	myKey=str;
	if (str=="lucky"){
		myDropLevelLabel.text="可到黑市抽取";
		myDropLevelLeftLabel.text="";
	}
	else if (str=="muni"){
		myDropLevelLabel.text="军需官随机出售";
		myDropLevelLeftLabel.text="";
		// The "muni" and "mshop" rows lock below player level 10, while "lucky" has no level
		// check.
		if (PlayerData.singleTon.playerLevel<10){
			myDropLevelLeftLabel.text="未解锁";
			nyGoToButton.gameObject.SetActive(false);
		}
	}
	else if (str=="mshop"){
		myDropLevelLabel.text="淘宝随机出售";
		myDropLevelLeftLabel.text="";
		if (PlayerData.singleTon.playerLevel<10){
			myDropLevelLeftLabel.text="未解锁";
			nyGoToButton.gameObject.SetActive(false);
		}
	}
}

public virtual void ClickButton(){
	// DontRequireReceiver avoids an error if nothing on myWindow handles "Close".
	myWindow.SendMessage("Close",SendMessageOptions.DontRequireReceiver);
	AwardDisplayer.singleTon.CloseWindow();
	if (myLevel!=null){
		if (myLevel.isEliteLevel){
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Elite"));
		}
		else{
			// These globals are set before LevelSelect loads so that it opens with this level and
			// its camp. The camp dictionary indexer throws if the key is not present.
			GlobalOption.selectedLevel=myLevel;
			GlobalOption.levelSelectByMission=true;
			LevelSelectManager.selectCamp=LevelManager.singleTon.myCampDic[myLevel.myCampkey];
			GlobalOption.gameMode=(int)GameModes.PVE;
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("LevelSelect"));
		}
	}
	else if (myKey=="lucky") StartCoroutine(ApplicationLoader.singleTon.LoadLevel("EquipMarket"));
	else if (myKey=="muni") StartCoroutine(ApplicationLoader.singleTon.LoadLevel("AmmShop"));
	else if (myKey=="mshop") StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MysShop"));
}


}
