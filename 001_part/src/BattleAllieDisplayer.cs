/*
 * Fills one ally entry in a support-selection list from a FriendData and sends taps to the manager
 * of whichever scene is loaded. It also turns on a tutorial position reporter when the tutorial
 * progress matches. Inti must run before OnClickBut1 or SetFirst, since both read myFd.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BattleAllieDisplayer : MonoBehaviour {

public Transform myTF;
public FriendData myFd;

public UISprite avatarSprite;
public UILabel nameLabel;
public UILabel infoLabel1;
public UILabel infoLabel2;
public UILabel infoLabel3;

public TurtPosReporter myReporter;

/// <summary>
/// Each of these format strings is passed to GetACutFormString with the "{l}" separator and
/// GlobalOption.langIndex to get the label heading; the value goes on the next line.
/// </summary>
public static string CSLevel = "Lv{l}等级";
public static string CSPvpLevel = "PvP Lv{l}军阶";
public static string CSBattleRank = "Support{l}支援力";

	public void Start()
	{
	}
	public void Inti(FriendData fd) {
		myFd = fd;
		nameLabel.text = fd.nickName;
		infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLevel, "{l}" , GlobalOption.langIndex) + "\n"+ fd.level;
		infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSPvpLevel, "{l}" , GlobalOption.langIndex) + "\n"+ fd.pvpLevel;
		infoLabel3.text = GlobalFormulaForEquipSystem.GetACutFormString(CSBattleRank, "{l}" , GlobalOption.langIndex) + "\n"+ fd.supportBp;
		// Names the transform 9999999 minus supportBp, padded to seven digits, so a name-ordered
		// sort puts higher support first; supportBp 1200 gives "9998799", which sorts before 500's
		// "9999499".
		myTF.name =  ( 9999999 - fd.supportBp).ToString("0000000");
		// The avatar index is zero-based, so avatar 2 gives sprite "03", while avatar 9 gives
		// "010".
		avatarSprite.spriteName = "0"+(fd.avatar+1);
		
		if(fd.isTurtFriend)
		{
			if(TurtManager.singleTon.GetCurProgress() == "FirstBattle_4")
			{
				myReporter.enabled = true;
				myReporter.myIndex = "FirstBattle_4";
				if(LevelSelectManager.singleTon)
				myReporter.haveAnotherCam = LevelSelectManager.singleTon.maskCamera;
			}
		}
	}
	
	public void OnClickBut1()
	{
		// Only these four scene names are handled; a click in any other scene does nothing.
		if( Application.loadedLevelName == "LevelSelect" )
		LevelSelectManager.singleTon.SelectAllie(myFd);
		else
		if( Application.loadedLevelName == "Event" )
		RaidManager.singleTon.SelectAllie(myFd);
		else
		if( Application.loadedLevelName == "PveEventLevelSelect" )
		PveEventManager.singleTon.SelectAllie(myFd);
		else
		if( Application.loadedLevelName == "Elite" )
		EliteLevelManager.singleTon.SelectAllie(myFd);
	}
	
	public IEnumerator SetFirst()
	{
		if(!myFd.isTurtFriend)
		{
			var turtProg = TurtManager.singleTon.GetCurProgress();
			if(turtProg.Contains("SelectFriend"))
			{
				myReporter.myIndex = turtProg;
				if(LevelSelectManager.singleTon)
				myReporter.haveAnotherCam = LevelSelectManager.singleTon.maskCamera;
				// Index and camera are set first and the reporter is enabled one frame later, so
				// it starts with them already in place.
				yield return null;
				myReporter.enabled = true;
			}
		}
	}
	
}
