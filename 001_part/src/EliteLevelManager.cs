/*
 * Runs the elite-level screen in stages that share their selections through static fields and
 * GlobalOption. Start saves the panel positions and runs StartCampSelect, which lays out a row for
 * each reachable elite level and then one locked row. SelectLevel checks parts, remaining battles
 * and energy before StartAllieSelect fetches helpers and either lists them or asks whether to
 * fight alone. ToBattle spends the energy, sends a preprocess request with the level and optional
 * helper, and loads the main game scene when the reply is valid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
[Serializable]
public class EliteLevelManager : MonoBehaviour
{
    [NonSerialized]
    public static EliteLevelManager singleTon;
    public GameObject campSelectRoot;
    public Transform campDisplayRoot;
    public  UITable campDisplayRootTable;
    public UIPanel campDisplayPanel;
    public UIDraggablePanel campDisplayDragPanel;
    public Vector3 campDisplayPanelPosition;
    public RaidCampDisplayer campDisplayPrefab;
    [NonSerialized]
    public  static string CSNoAllie = "No allie available, do you want to fight alone?{l}暂无可提供支援的好友,是否孤军出战?";
    [NonSerialized]
    public static string CSYes = "Yes{l}是";
    [NonSerialized]
    public static string CSNo = "No{l}否";
    [NonSerialized]
    public static CampainData selectCamp;
    /// <summary>
    /// Set by ToBattle once energy has been spent, whether or not the server reply is valid.
    /// </summary>
    [NonSerialized]
    public static bool backFromBattle;
    public TextMesh campNameText;

    public GameObject levelSelectRoot;
    public Transform levelDisplayRoot;
    public UITable levelDisplayRootTable;
    public UIPanel levelDisplayPanel;
    public Vector3 levelDisplayPanelPosition;
    public LevelDisplayer levelDisplayPrefab;
    public LevelDisplayer levelNullDisplayPrefab;
    [NonSerialized]
    public static string CSCantReBattle = "There is no enemies left, please fight another day.{l}此处敌军已肃清，请指挥官改日再战。";
    public GameObject allieSelectRoot;
    public Transform allieDisplayRoot;
    public UITable allieDisplayRootTable;
    public UIPanel allieDisplayPanel;
    public Vector3 allieDisplayPanelPosition;
    public BattleAllieDisplayer allieDisplayPrefab;
    /// <summary>
    /// Loop counters shared by the coroutines below; SelectLevel declares its own local i, which
    /// hides this field.
    /// </summary>
    private int i; private int j;
    public virtual void Start()
    {
        singleTon = this;
        // These saved positions are written back after each rebuild, so every list opens at its
        // starting scroll place.
        levelDisplayPanelPosition = levelDisplayPanel.transform.localPosition;
        campDisplayPanelPosition = campDisplayPanel.transform.localPosition;
        allieDisplayPanelPosition = allieDisplayPanel.transform.localPosition;
        // Clears any earlier helper choice and sets mode 6 for this screen; ToBattle sets mode 6
        // again before loading.
        GlobalOption.selectedFriend = null;
        GlobalOption.gameMode = 6;
        GlobalOption.selectedLevelElite = false;

        StartCoroutine(StartCampSelect());
    }
    public virtual void StartLevelSelect()
    {

    }

    public virtual void SelectLevel(LevelData level)
    {
        // If ChekPartCountAvailible fails for any of the indices 0, 1 or 2, the level is refused
        // without a message.
        for (int i = 0; i < 3; i++)
        {
            if(!PlayerData.singleTon.ChekPartCountAvailible(i))
            {
                
                return;
            }
        }
		
 

        // Only a count of exactly zero shows the popup; any other count goes on to the energy
        // check.
        if (level.theLevelBattleCountsRemain == 0)
        {
            PopupManager.SetCallBack(null,string.Empty);
            PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(CSCantReBattle), "OK");

        }
        else if(PlayerData.singleTon.playerEnergy>=level.levelEnergyCost)
        {
            GlobalOption.selectedLevel = level;
            GlobalOption.selectedLevelDiffcult = level.thisLevelProgress;
            StartCoroutine(StartAllieSelect());
        }
        else
        {
            PlayerData.singleTon.PopLowEnergy();
        }
        
    }
    public virtual IEnumerator StartCampSelect()
    {
        // Waits until the loading animation has started before swapping panels.
        yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());


        campSelectRoot.SetActive(true);
        levelSelectRoot.SetActive(false);
        allieSelectRoot.SetActive(false);
        //item generation--------------------------------------------------------------------------//
        foreach (Transform child in campDisplayRoot)
        {
            GameObject.Destroy(child.gameObject);
        }
   

        // Destroy takes effect at the end of the frame, so waiting one frame removes the old rows
        // before the new ones are added.
        yield return null;
        bool stopCreat = new bool();
        LevelData lastEliteLevel=null;
        LevelDisplayer newLevelDisplay = null;
        // Walks elite levels in campaign order. A playable level gets a normal row if it is the
        // first one or the previous shown level has progress above 0. The first level failing this
        // gets a locked row, and both loops stop. For example, A(progress 1), B(progress 0), C: A
        // and B are shown, and C is locked.
        for( i = 0; i < LevelManager.singleTon.myCampains.Count; i++)
        {

            for ( j = 0; j < LevelManager.singleTon.myCampains[i].myLevels.Count; j++)
            {
                if (LevelManager.singleTon.myCampains[i].myLevels[j].isEliteLevel)
                {
                    
                    if (LevelManager.singleTon.myCampains[i].myLevels[j].theLevelPlayable)
                    {
                        if (lastEliteLevel == null || lastEliteLevel.thisLevelProgress > 0)
                        {
                            newLevelDisplay = GameObject.Instantiate(levelDisplayPrefab) as LevelDisplayer;
                            newLevelDisplay.myTF.parent = campDisplayRoot;
                            StartCoroutine(newLevelDisplay.Inti(LevelManager.singleTon.myCampains[i].myLevels[j] as LevelData));
                            newLevelDisplay.gameObject.SetActive(true);
                            lastEliteLevel = LevelManager.singleTon.myCampains[i].myLevels[j];
                            // Goes on to the next level in the same campaign, skipping the
                            // locked-row code below.
                            continue;
                        }
                    }

                    newLevelDisplay = GameObject.Instantiate(levelNullDisplayPrefab) as LevelDisplayer;
                    newLevelDisplay.myTF.parent = campDisplayRoot;
                    StartCoroutine(newLevelDisplay.Inti(LevelManager.singleTon.myCampains[i].myLevels[j] as LevelData));
                    newLevelDisplay.gameObject.SetActive(true);
                    // The unlock hint names the campaign when the level is not playable or no
                    // elite row came before it; otherwise it names the previous elite level.
                    if (!LevelManager.singleTon.myCampains[i].myLevels[j].theLevelPlayable || lastEliteLevel==null)
                        newLevelDisplay.attackCostLabel.text = "通过战役-{meow}后解锁该关卡".Replace("{meow}", LevelManager.singleTon.myCampains[i].GetCampName());
                    else
                        newLevelDisplay.attackCostLabel.text = "通过精英-{meow}后解锁该关卡".Replace("{meow}", lastEliteLevel.GetLevelName());
                    stopCreat = true;
                    break;
                }


            }
            if (stopCreat) { 
                break;}
        }
        
        campDisplayPanel.transform.localPosition = campDisplayPanelPosition;


        //"Clear" the drag amount on the panel:
        int clearX = 0, clearY = 0;
        // clipRange is a Vector4 struct property, so it is copied, edited and assigned back; its x
        // and y are the clip centre.
        Vector4 tempClipRange = campDisplayPanel.clipRange;
        tempClipRange.y = clearY;
        campDisplayPanel.clipRange=tempClipRange;
        tempClipRange = campDisplayPanel.clipRange;
        tempClipRange.x = clearX;
        campDisplayPanel.clipRange = tempClipRange;
        // Run after all rows are parented so the table lays out the new children.
        campDisplayRootTable.Reposition();
        // Started without waiting, so this coroutine ends while the animation finishes.
        StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
    }
    public virtual  void SelectCamp(CampainData camp)
    {
        // Kept in the static selectCamp so it outlives this instance.
        selectCamp = camp;
        StartLevelSelect();
    }

    public virtual IEnumerator StartAllieSelect()
    {
        yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
        campSelectRoot.SetActive(false);
        levelSelectRoot.SetActive(false);
        allieSelectRoot.SetActive(true);
        BattleAllieDisplayer newAllieDisplay = null;
        // The loading animation is finished before the helper request, so the list fills in after
        // the network wait.
        StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
        // Waits for GetHelpersNew, whose newResultFriendList is read below.
        yield return StartCoroutine( FriendManager.singleTon.GetHelpersNew());
        foreach (Transform child in allieDisplayRoot)
        {

            GameObject.Destroy(child.gameObject);
        }
        yield return null;
        if (FriendManager.singleTon.newResultFriendList.Count > 0)
        {
            for (i = 0; i < FriendManager.singleTon.newResultFriendList.Count; i++)
            {
                newAllieDisplay = GameObject.Instantiate(allieDisplayPrefab) as BattleAllieDisplayer;
                newAllieDisplay.myTF.parent = allieDisplayRoot;
                newAllieDisplay.Inti(FriendManager.singleTon.newResultFriendList[i]);
                newAllieDisplay.gameObject.SetActive(true);

            }

            allieDisplayPanel.transform.localPosition = allieDisplayPanelPosition;
            int clearX = 0, clearY = 0;
            Vector4 tempClipRange = allieDisplayPanel.clipRange;
            tempClipRange.y = clearY;
            allieDisplayPanel.clipRange = tempClipRange;
            tempClipRange = allieDisplayPanel.clipRange;
            tempClipRange.x = clearX;
            allieDisplayPanel.clipRange = tempClipRange;
            allieDisplayRootTable.Reposition();
        }
        else
        {
            // The popup reports its answer to NoAllieConfirm on this GameObject.
            PopupManager.SetCallBack(gameObject, "NoAllieConfirm");
            PopupManager.CallPopupTwoButtons(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(CSNoAllie, "{l}", GlobalOption.langIndex), GlobalFormulaForEquipSystem.GetACutFormString(CSYes, "{l}", GlobalOption.langIndex),GlobalFormulaForEquipSystem.GetACutFormString(CSNo, "{l}", GlobalOption.langIndex));
        }
        
    }
    public virtual void NoAllieConfirm(string str)
    {
        // Compares the pressed button text with the localized Yes text; any other answer leaves
        // the helper screen open.
        if (str == GlobalFormulaForEquipSystem.GetACutFormString(CSYes, "{l}", GlobalOption.langIndex))
        {
            StartCoroutine(ToBattle(null));
        }
    }
    public virtual void SelectAllie(FriendData allie)
    {
        StartCoroutine(ToBattle(allie));
    }
    public virtual IEnumerator ToBattle(FriendData allie)
    {
        // Passing the negated cost consumes energy; if this returns false, no request is sent and
        // backFromBattle is left unchanged.
        if (PlayerData.singleTon.AddOrConsumeEnergy(-GlobalOption.selectedLevel.levelEnergyCost))
        {
            WWWForm form = new WWWForm();
            NetDataHash resultHash = new NetDataHash();
            if (allie != null){
                // The fid field is sent only with a helper, who is also removed from
                // FriendManager's cache before the request.
                form.AddField("fid", allie.userID);
                FriendManager.singleTon.RemoveFriendFromCache(allie);
            }
           
            form.AddField("tollgate_id", GlobalOption.selectedLevel.levelIndex);
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("instance/preprocess/", form, resultHash, true));
            if (resultHash.isValid)
            {
                GlobalOption.gameMode = 6;
                if (allie != null)
                {
                    // Support data comes from the reply's helper table and its tank sub-table.
                    allie.SetSupportData((resultHash.hash["helper"] as Hashtable)["tank"] as Hashtable, resultHash.hash["helper"] as Hashtable);
                    GlobalOption.selectedFriend = allie;
                    // is_friend is read as a string, and any text containing "false" marks the
                    // helper as not an ally.
                    if (((resultHash.hash["helper"] as Hashtable)["is_friend"] as string).Contains("false"))
                        GlobalOption.selectedFriend.isAllie = false;
                    else
                        GlobalOption.selectedFriend.isAllie = true;
                }
                //now update attacker data to our data
                GlobalOption.gameMode = 6;
                // Assigned again from allie, so fighting alone leaves selectedFriend null.
                GlobalOption.selectedFriend=allie; 


                StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
            }
            backFromBattle = true;
        }
    }

    public virtual void SwitchLevelPanelActive(bool enable)
    {
        // Passes the flag straight to the camp drag panel's forceStop.
        campDisplayDragPanel.forceStop = enable;
    }

    public virtual void Main() { }
}
