/*
 * Shows one mission as a list row and acts on its button. Inti must run first: it stores the
 * mission, picks the button label from missionStat and missionSpType, fills the labels and icon,
 * and names the row. GoGet then either starts the claim coroutine on MissionUIManager or, for an
 * unfinished mission, uses missionSpType and missionSpValue to load a scene, open a link or show
 * the purchase window. The text constants hold language variants separated by {l} and are passed
 * with that separator and GlobalOption.langIndex to GetACutFormString.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

[Serializable]public class MissionDisplayer : MonoBehaviour 
{			
	public Transform myTF;
	
	public GameObject myButtonGo;
	public UILabel myButtonLabel;
	
	[NonSerialized] public static String CSFin		= "[00ff00]Claim[-]{l}[00ff00]领取[-]";
	[NonSerialized] public static String CSGoto		= "Go To{l}前往";
	
	[NonSerialized] public static String CSAward	= "Award{l}奖励";
	
	[NonSerialized] public static String CSGem		= "Gems{l}金条";	
	[NonSerialized] public static String CSMoney	= "War Bucks{l}金钱";
	
	[NonSerialized] public static String CSLevelLocked		= "This level is not available yet.{l}您尚未解锁此关卡";
	[NonSerialized] public static String CSCantReBattle		= "There is no enemies left, please select another place.{l}此区域敌军已肃清，请指挥官改日再战。";
	
	[NonSerialized] public static String CSProg				= "Prog{l}进度";
	
	public MissionData myMission;
	
	public GenricIcon myIcon;
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	
	public GameObject sellingCheck;
	
	public UISprite meow;
	
	public TurtPosReporter myReporter;
	
	public virtual void Inti (MissionData mission)
	{	
		myMission = mission;		
		
		if(myMission.missionStat == 2)
		{			
			myButtonGo.SetActive(true);
			myButtonLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSFin, "{l}", GlobalOption.langIndex);
		}
		else if(myMission.missionStat == 1)
		{		
			if(myMission.missionSpType != 0)
			{
				myButtonGo.SetActive(true);	
				myButtonLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSGoto, "{l}", GlobalOption.langIndex);			
			}
			else
				myButtonGo.SetActive(false);
		}
		else
			Destroy(this.gameObject);
									
		nameLabel.text = myMission.GetInfo();
		infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSProg)+"\n"+myMission.GetProg();
		
		infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSAward)+"\n";
		
		// The icon must be filled before its longInfo is appended to the award text.
		myIcon.IntiFromWebFormat(myMission.missionBonusType,myMission.missionBonusContent,true);
		
		infoLabel2.text += myIcon.longInfo;
	
		// The prefix is 7 for a finished mission and 8 for one in progress, so in string order
		// claimable rows come first: "71_1_1" sorts before "81_1_2".
		this.gameObject.name = ""+(9-myMission.missionStat)+myMission.missionIndex;
		
		if(mission.missionIndex == "1_1_1")
		{
			myReporter.enabled = true;
			myReporter.myIndex = "SecondBattle_3";
		}
	}
	
	[NonSerialized] public static String[] strs;
	
	public virtual void GoGet()
	{				
		if(myMission.missionStat == 2)
			StartCoroutine(MissionUIManager.singleTon.FinsihAMission(myMission));
		else if(myMission.missionStat == 1)
		{			
			if(myMission.missionSpType == 1)			
			{
				// A value with an underscore is a level key. Any other value becomes a camp key
				// once "Camp" is stripped, so "Camp3" looks up "3". Both dictionary lookups throw
				// when the key is absent.
				if(myMission.missionSpValue.Contains("_"))
				{
					LevelData tempLevel = LevelManager.singleTon.myLevelDic[myMission.missionSpValue];					
					if(!tempLevel.theLevelPlayable)
					{						
						PopupManager.SetCallBack(null, String.Empty);
						PopupManager.CallPopupOneButton(String.Empty,GlobalFormulaForEquipSystem.GetACutFormString(CSLevelLocked, "{l}", GlobalOption.langIndex), "OK");
						// Returning here keeps the scene from loading for a locked level.
						return;
					}
					else
					{
						GlobalOption.selectedLevel = tempLevel;
						GlobalOption.selectedLevelDiffcult = tempLevel.thisLevelProgress;
						
						GlobalOption.levelSelectByMission = true;
						
						LevelSelectManager.selectCamp = LevelManager.singleTon.myCampDic[tempLevel.myCampkey];
					}
					
					GlobalOption.gameMode = (int)GameModes.PVE;	
					StartCoroutine(ApplicationLoader.singleTon.LoadLevel("LevelSelect"));				
				}
				else
				{						
					CampainData tempCamp = LevelManager.singleTon.myCampDic[myMission.missionSpValue.Replace("Camp",String.Empty)];
					if(!tempCamp.thisCampCanPlay)
					{						
						PopupManager.SetCallBack(null, String.Empty);
						PopupManager.CallPopupOneButton(String.Empty,GlobalFormulaForEquipSystem.GetACutFormString(CSLevelLocked, "{l}", GlobalOption.langIndex), "OK");
						return;
					}
					else
					{
						GlobalOption.selectedLevel = null;					
						
						GlobalOption.levelSelectByMission = true;
						
						LevelSelectManager.selectCamp = tempCamp;					
					}				
					
					GlobalOption.gameMode = (int)GameModes.PVE;	
					StartCoroutine(ApplicationLoader.singleTon.LoadLevel("LevelSelect"));
				}
				
			}
			else if(myMission.missionSpType == 2)
			{
				Application.OpenURL(myMission.missionSpValue);
				print("TODO");
			}
			else if(myMission.missionSpType == 3)
				PlayerData.singleTon.PopupIapWindow();
			else if(myMission.missionSpType == 4)
			{
				if(myMission.missionSpValue.Contains("-"))
				{
					// A value such as "Base-Shop" stores "Shop" as the scene key code and then
					// loads scene "Base". Segments past the second are ignored.
					strs = Regex.Split(myMission.missionSpValue,"-",RegexOptions.IgnoreCase);
					
					NGUITapAndGoToAnotherScene.sceneKeyCode = strs[1];
				
					StartCoroutine(ApplicationLoader.singleTon.LoadLevel(strs[0]));
				}
				else
					StartCoroutine(ApplicationLoader.singleTon.LoadLevel(myMission.missionSpValue));
			}				
		}
	}
}
