/*
 * Runs a three-screen raid flow of camp list, level list and helper list, each a root object shown
 * while the other two are hidden. Start saves the panel positions, resets the battle choice in
 * GlobalOption, loads raid progress from the server and then opens the camp screen. SelectCamp
 * leads to StartLevelSelect, and SelectLevel checks limits before opening StartAllieSelect. Either
 * SelectAllie or a confirmed no-helper popup then runs ToBattle, which spends energy, asks the
 * server to prepare the level and loads the MainGame scene. The shared field i is the loop counter
 * of all three list-building coroutines.
 */
using UnityEngine;
using System.Collections;

public class RaidManager : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Start, so it only refers to this manager once Start has begun.
	/// </summary>
	public static  RaidManager singleTon;
	
	public GameObject campSelectRoot;	
		public Transform campDisplayRoot;	
		public UITable campDisplayRootTable;
		public UIPanel campDisplayPanel;
		public Vector3 campDisplayPanelPosition;
		public RaidCampDisplayer campDisplayPrefab;
	
		/// <summary>
		/// Static, so it keeps its value across scene loads; StartLevelSelect sends the player back
		/// to the camp list when its name is empty.
		/// </summary>
		public static CampainData selectCamp;					
		/// <summary>
		/// Set to true by ToBattle whenever the energy cost was accepted, whether or not the server
		/// call succeeded.
		/// </summary>
		public static bool backFromBattle;
		
	public TextMesh campNameText;
	
	public GameObject levelSelectRoot;	
		public Transform levelDisplayRoot;	
		public UITable levelDisplayRootTable;
		public UIPanel levelDisplayPanel;
		public Vector3 levelDisplayPanelPosition;
		public RaidLevelDisplayer levelDisplayPrefab;				

	public GameObject allieSelectRoot;	
		public Transform allieDisplayRoot;	
		public UITable allieDisplayRootTable;
		public UIPanel allieDisplayPanel;
		public Vector3 allieDisplayPanelPosition;
		public BattleAllieDisplayer allieDisplayPrefab;	
	
	/// <summary>
	/// Each text holds English and Chinese separated by {l}, and GetACutFormString cuts out the
	/// part for GlobalOption.langIndex.
	/// </summary>
	public static string  CSNoAllie = "No allie available, do you want to fight alone?{l}暂无可提供支援的好友,是否孤军出战?";
	public static string	CSYes = "Yes{l}是";
	public static string	CSNo = "No{l}否";
	public static string 	CSCantReBattle = "There is no enemies left, please fight another day.{l}此处敌军已肃清，请指挥官改日再战。";
	
	
	int i;
	
	
	
	public IEnumerator Start () 
	{
		singleTon = this;
		
		// The starting positions are kept so that each screen rebuild can scroll its panel back to
		// the top.
		levelDisplayPanelPosition = levelDisplayPanel.transform.localPosition;
		campDisplayPanelPosition = campDisplayPanel.transform.localPosition;
		allieDisplayPanelPosition = allieDisplayPanel.transform.localPosition;
		
		// Clears the friend and elite choice so nothing from an earlier battle carries into this
		// one.
		GlobalOption.selectedFriend = null;
		GlobalOption.gameMode = 2;	
		GlobalOption.selectedLevelElite = false;
		
		WWWForm form = new WWWForm();
		NetDataHash  resultHash = new NetDataHash();						
		// Waits for the reply; if it is invalid, the stored progress is left unchanged and the
		// camp list is still built.
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("instance/activities/",form,resultHash,true));	
		if(resultHash.isValid)
		{
			LevelManager.singleTon.SetRaidProgressFromWeb(resultHash.hash);
		}
		
		StartCoroutine(StartCampSelect());		
	}
	
	public IEnumerator StartLevelSelect()
	{
		if(!string.IsNullOrEmpty(selectCamp.campainName))
		{
			yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());	
			
			campSelectRoot.SetActive(false);
			levelSelectRoot.SetActive(true);
			allieSelectRoot.SetActive(false);
			
			campNameText.text = selectCamp.GetCampName();
			
			RaidLevelDisplayer	newLevelDisplay = null;
			// Destroy takes effect at the end of the frame, so the yield below lets the old
			// entries disappear before the table lays out the new ones.
			foreach (Transform child in levelDisplayRoot)
			{
				Destroy(child.gameObject);				
			}					
			yield return null;
			
			for(i = 0;i<selectCamp.myLevels.Count;i++)
			{
				newLevelDisplay = Instantiate(levelDisplayPrefab) as RaidLevelDisplayer;
				newLevelDisplay.myTF.parent = levelDisplayRoot; 				
				// The entry is cast with as, so a level that is not RaidLevelData reaches Inti as
				// null.
				newLevelDisplay.Inti(selectCamp.myLevels[i] as RaidLevelData);				
				newLevelDisplay.gameObject.SetActive(true);
			}
			
			// Resets the panel position and the x and y clip offsets to zero, which scrolls the
			// list back to its start.
			levelDisplayPanel.transform.localPosition = levelDisplayPanelPosition;
			Vector4 clip = levelDisplayPanel.clipRange;
			clip.y = 0;
			levelDisplayPanel.clipRange = clip;
			clip = levelDisplayPanel.clipRange;
			clip.x = 0;
			levelDisplayPanel.clipRange = clip;
			
			// Runs after all children are added so the table places every new entry.
			levelDisplayRootTable.Reposition();
			StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());			
		}
		else
		{
			StartCoroutine(StartCampSelect());	
		}
	}
	
	public void SelectLevel(RaidLevelData level)
	{
		// Checks part counts 0, 1 and 2, and returns quietly at the first one that fails.
		for(int ii= 0;ii<3 ;ii++)
		{
			if(!PlayerData.singleTon.ChekPartCountAvailible(ii))
			{
				return;
			}		
		}
		
		
		// A remaining count of zero shows a one-button popup with no callback and stops here.
		if(level.theLevelBattleCountsRemain == 0)
		{
			PopupManager.SetCallBack(null,string.Empty);	
			PopupManager.CallPopupOneButton(string.Empty,GlobalFormulaForEquipSystem.GetACutFormString(CSCantReBattle),"OK");	
			return;
		}
		
		// Energy is only checked here; it is spent later in ToBattle.
		if(PlayerData.singleTon.playerEnergy < level.levelEnergyCost)
	 	{
			PlayerData.singleTon.PopLowEnergy();
	 		return;
	 	}		
		else 
		{	
			GlobalOption.selectedLevel = level;
			// The difficulty comes from the level's own progress value.
			GlobalOption.selectedLevelDiffcult = level.thisLevelProgress;
			StartCoroutine(StartAllieSelect());			
		}
	}
	
	public IEnumerator StartCampSelect()
	{
		
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());	
		
		campSelectRoot.SetActive(true);
		levelSelectRoot.SetActive(false);
		allieSelectRoot.SetActive(false);
		
		RaidCampDisplayer	newCampDisplay = null;
		foreach (Transform child in campDisplayRoot)
		{
			Destroy(child.gameObject);				
		}					
		yield return null;
		
		for(i = 0;i<LevelManager.singleTon.myRaidCampains.Count;i++)
		{
			// A camp is listed only if its closeTime is above zero or it is marked alwaysCanPlay.
			if((LevelManager.singleTon.myRaidCampains[i].closeTime > 0)||LevelManager.singleTon.myRaidCampains[i].alwaysCanPlay)
			{
				newCampDisplay = Instantiate(campDisplayPrefab) as RaidCampDisplayer;
				newCampDisplay.myTF.parent = campDisplayRoot; 
				newCampDisplay.Inti(LevelManager.singleTon.myRaidCampains[i]);
				newCampDisplay.gameObject.SetActive(true);
			}
			
		}
		
		
		campDisplayPanel.transform.localPosition = campDisplayPanelPosition;
		Vector4 clip = campDisplayPanel.clipRange;
		clip.y = 0;
		campDisplayPanel.clipRange = clip;
		clip = campDisplayPanel.clipRange;
		clip.x = 0;
		campDisplayPanel.clipRange = clip;
		
		campDisplayRootTable.Reposition();
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());		
	}
	
	public void SelectCamp(CampainData camp)
	{
		selectCamp = camp;
		StartCoroutine(StartLevelSelect());
	}	
		
	public IEnumerator StartAllieSelect()
	{
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());	
		campSelectRoot.SetActive(false);
		levelSelectRoot.SetActive(false);
		allieSelectRoot.SetActive(true);
					
		BattleAllieDisplayer	newAllieDisplay = null;	
				
		// The loading animation ends before helpers are fetched, so the empty helper screen is
		// visible while the request runs.
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());		
		
		yield return StartCoroutine(FriendManager.singleTon.GetHelpersNew());
		
		foreach (Transform child in allieDisplayRoot)
		{
			Destroy(child.gameObject);				
		}					
		yield return null;				
		
		// With no helpers, a Yes/No popup is shown and the clicked button text is sent to
		// NoAllieConfirm on this GameObject.
		if(FriendManager.singleTon.newResultFriendList.Count > 0)
		{
			for(i = 0;i<FriendManager.singleTon.newResultFriendList.Count;i++) 
			{			
				newAllieDisplay = Instantiate(allieDisplayPrefab) as BattleAllieDisplayer;
				newAllieDisplay.myTF.parent = allieDisplayRoot; 
				
				newAllieDisplay.Inti(FriendManager.singleTon.newResultFriendList[i]);
				newAllieDisplay.gameObject.SetActive(true);
			}
			
			allieDisplayPanel.transform.localPosition = allieDisplayPanelPosition;
			Vector4 clip = allieDisplayPanel.clipRange;
			clip.y = 0;
			allieDisplayPanel.clipRange = clip;
			clip = allieDisplayPanel.clipRange;
			clip.x = 0;
			allieDisplayPanel.clipRange = clip;
			allieDisplayRootTable.Reposition();			
		}
		else 
		{
			PopupManager.SetCallBack(gameObject,"NoAllieConfirm");		
			PopupManager.CallPopupTwoButtons(string.Empty,GlobalFormulaForEquipSystem.GetACutFormString(CSNoAllie,"{l}",GlobalOption.langIndex),GlobalFormulaForEquipSystem.GetACutFormString(CSYes,"{l}",GlobalOption.langIndex),GlobalFormulaForEquipSystem.GetACutFormString(CSNo,"{l}",GlobalOption.langIndex));						
		}
	}
	
	public void NoAllieConfirm(string str)
	{
		// Only the localized Yes text starts a solo battle; any other answer leaves the player on
		// the empty helper screen.
		if(str == GlobalFormulaForEquipSystem.GetACutFormString(CSYes,"{l}",GlobalOption.langIndex))
		{
			StartCoroutine(ToBattle(null));
		}
	}

	public void SelectAllie(FriendData allie)
	{
		StartCoroutine(ToBattle(allie));
	}
	
	public IEnumerator ToBattle(FriendData allie)
	{
		// The energy cost is consumed before the server call; if the call fails the energy is not
		// given back.
		if(PlayerData.singleTon.AddOrConsumeEnergy(-GlobalOption.selectedLevel.levelEnergyCost))
		{
			WWWForm form = new WWWForm();	
			NetDataHash	resultHash = new NetDataHash();
			
			if(allie != null)
			{
				// The helper is sent as fid and removed from the friend cache before the request,
				// even if the request later fails.
				form.AddField("fid",allie.userID);	
				FriendManager.singleTon.RemoveFriendFromCache(allie);
			}				
			// The level is identified to the server by its levelIndex.
			form.AddField("tollgate_id",GlobalOption.selectedLevel.levelIndex);
			
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("instance/preprocess/",form,resultHash,true));		
			if(resultHash.isValid)
			{	
				GlobalOption.gameMode = 2;		
				
				if(allie != null)
				{
					// The helper's is_friend text decides isAllie: "false" gives false, and any
					// other text, including "False", gives true because Contains is
					// case-sensitive.
					allie.SetSupportData((resultHash.hash["helper"] as Hashtable)["tank"] as Hashtable,resultHash.hash["helper"] as Hashtable);
					GlobalOption.selectedFriend = allie;
					if(((resultHash.hash["helper"] as Hashtable)["is_friend"] as string).Contains("false"))
						GlobalOption.selectedFriend.isAllie = false;
					else
						GlobalOption.selectedFriend.isAllie = true;
				}
				// Sets selectedFriend again from the argument, so a solo battle with a null allie
				// clears any earlier choice.
				GlobalOption.gameMode = 2;		
				GlobalOption.selectedFriend = allie;
				StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));							
			}
			// Reached even when the server reply was invalid, in which case no scene is loaded.
			backFromBattle = true;
		}
	}
	
	
	public void Main(){}
}
