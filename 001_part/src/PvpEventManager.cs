/*
 * Runs the PvP or robot event selection screen. Start sets the static battleType (0 for PvP, 1 for
 * robot) from PlayerData's current event type, and that value then chooses the server URLs, event
 * lists, prefabs, fuel cost and game mode throughout. Start fetches the event info and then builds
 * the event list, while Update ticks every event entry each frame. Selecting an event checks
 * cooldown, score and parts before switching to the opponent list. Tapping an opponent spends
 * fuel, sends the preprocess request and loads MainGame when the reply is valid.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PvpEventManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it stays null until this component's Start has run.
	/// </summary>
	public static PvpEventManager singleTon;

    /// <summary>
    /// Filled from the server's "score" field in GetCurEvents; SelectLevel compares it against each
    /// event's access score.
    /// </summary>
    public static float curScore;
    /// <summary>
    /// These are not assigned here; TapPvpApply negates the one matching battleType before passing
    /// it to AddOrConsumeEnergy.
    /// </summary>
    public static int pvpFuelCost;
    public static int pvrobotFuelCost;

    /// <summary>
    /// Start sets this to 0 when curEventType is "pvp" and to 1 for any other value.
    /// </summary>
    public static int battleType; //1 for robot

    //class viriables 类变量

    //show current level information//当前Campain的讯息显示
    public TextMesh campNameText;
    //show available level and display//当前可用Campain的显示

    public GameObject levelSelectRoot;
    public Transform levelDisplayRoot;
    public UITable levelDisplayRootTable;
    public UIPanel levelDisplayPanel;
    /// <summary>
    /// Captured in Start and restored in StartLevelSelect, so the list scrolls back to its starting
    /// spot on each rebuild.
    /// </summary>
    public Vector3 levelDisplayPanelPosition;
    public PvpEventDisplayer levelDisplayPrefab;

    public TextMesh scoreTextMesh, ranktextMesh;

    //select a allie
    public GameObject allieSelectRoot;
    public Transform allieDisplayRoot;
    public UITable allieDisplayRootTable;
    public UIPanel allieDisplayPanel;
    public Vector3 allieDisplayPanelPosition;
    public PvpDisplayer allieDisplayPrefab, allieDisplayPrefabB;

    public TextMesh scoreTextMesh2, powerTextMesh;


    /// <summary>
    /// Each string joins its English and Chinese text with {l}; the ones shown here are run through
    /// GetACutFormString before display.
    /// </summary>
    public static string CSNoAllie = "No allie available, do you want to fight alone?{l}暂无可提供支援的好友,是否孤军出战?";
    public static string CSYes = "Yes{l}是";
    public static string CSNo = "No{l}否";

    public static string CSCantReBattle = "There is no enemies left, please select another place.{l}此区域敌军已肃清，请指挥官改日再战。";
    public static string CSEnemyEscaped = "Enemy escaped.{l}敌军已经撤退。";

    /// <summary>
    /// Used as label prefixes; the value is appended after the cut string, so the trailing spaces
    /// separate label and number.
    /// </summary>
    public static string CSScore = "Score  {l}积分  ";
    public static string CSRank = "Rank  {l}排名  ";
    public static string CSNoRank = "N/A{l}未上榜";

    public static string CSWaitCd = "Please wait for cooldown.{l}请等待冷却";

    public static string CSNoAccess = "Try get more score.{l}积分不足";

    public static string CSYourBattleScore = "Battle Score  {l}战斗力  ";





	//functions 函数集
	public IEnumerator Start()
	{
        // This must run before GetCurEvents, because battleType picks which info URL is called.
        if (PlayerData.singleTon.curEventType == "pvp")
            battleType = 0;
        else
            battleType = 1;

		singleTon = this;

		//取出Panel的原位置
		levelDisplayPanelPosition = levelDisplayPanel.transform.localPosition;
        allieDisplayPanelPosition = allieDisplayPanel.transform.localPosition;

        // Clears any friend or elite choice left from an earlier visit before a new selection
        // starts.
        GlobalOption.selectedFriend = null;
        GlobalOption.selectedLevelElite = false;

		// Waits for the event data so StartLevelSelect builds from lists that are already filled.
		yield return StartCoroutine(GetCurEvents());

		StartCoroutine(StartLevelSelect());

        // Set to 4 whatever the battleType; TapPvpApply later sets 4 or 5 to match it.
        GlobalOption.gameMode = 4;
	}

    public void Update()
    {
        // Advances every event entry's timer once per frame, for both lists, whichever battleType
        // is active.
        if (LevelManager.singleTon.myPvpEventList.Count > 0)
        {
            for (int i = 0; i < LevelManager.singleTon.myPvpEventList.Count; i++)
            {
                LevelManager.singleTon.myPvpEventList[i].TicTac();
            }
        }

        if (LevelManager.singleTon.myPvRobotEventList.Count > 0)
        {
            for (int i = 0; i < LevelManager.singleTon.myPvRobotEventList.Count; i++)
            {
                LevelManager.singleTon.myPvRobotEventList[i].TicTac();
            }
        }
    }

	public IEnumerator GetCurEvents()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
        if (battleType == 0)
		    yield return StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/actv/pvp_info/", form, resultHash, true));
        else if (battleType == 1)
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/actv/pvp_robot_info/", form, resultHash, true));

		// On an invalid reply nothing is updated, and curScore and the labels keep their earlier
		// values.
		if (resultHash.isValid)
		{
            if (battleType == 0)
            {
			    LevelManager.singleTon.SetPvpEventDataCd(resultHash.hash["cd"] as Hashtable);
            }
            else if (battleType == 1)
            {
                LevelManager.singleTon.SetPvRobotEventDataCd(resultHash.hash["cd"] as Hashtable);
            }

            // The reply field is a string, so float.Parse receives null and throws if "score" is
            // missing or not a string.
            curScore = float.Parse(resultHash.hash["score"] as string);
            scoreTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSScore) + curScore;
            scoreTextMesh2.text = scoreTextMesh.text;


            // The battle rank is recomputed first so that playerBR is current when it is shown.
            PlayerData.singleTon.CountBattleRank();
            powerTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSYourBattleScore) + PlayerData.singleTon.playerBR;


            ranktextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSRank);
            // A rank of 0 or less shows the N/A text; for example "0" gives "Rank  N/A" and "15"
            // gives "Rank  15", after the cut.
            int rank = int.Parse(resultHash.hash["arank"] as string);
            if (rank <= 0)
				ranktextMesh.text += GlobalFormulaForEquipSystem.GetACutFormString(CSNoRank);
			else
				ranktextMesh.text += rank;
		}
	}

	//select campain
	public IEnumerator StartLevelSelect()
	{
		// The loading animation covers the teardown and rebuild of the list.
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		levelSelectRoot.SetActive(true);
        allieSelectRoot.SetActive(false);
		
		PvpEventDisplayer newLevelDisplay = null;
		
		// Destroy is deferred to the end of the frame, so the yield below lets the old entries
		// disappear before new ones are added and the table repositions.
		foreach (Transform child in levelDisplayRoot)
		{
			GameObject.Destroy(child.gameObject);
		}
		yield return null;
        if (battleType == 0)
        {
            for (int i = 0; i < LevelManager.singleTon.myPvpEventList.Count; i++)
            {
                // Adds one displayer for each event in the list matching battleType, parented
                // under the table root.
                newLevelDisplay = (PvpEventDisplayer)Instantiate(levelDisplayPrefab);
                newLevelDisplay.myTF.parent = levelDisplayRoot;
                newLevelDisplay.Inti(LevelManager.singleTon.myPvpEventList[i]);
                newLevelDisplay.gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < LevelManager.singleTon.myPvRobotEventList.Count; i++)
            {
                newLevelDisplay = (PvpEventDisplayer)Instantiate(levelDisplayPrefab);
                newLevelDisplay.myTF.parent = levelDisplayRoot;
                newLevelDisplay.Inti(LevelManager.singleTon.myPvRobotEventList[i]);
                newLevelDisplay.gameObject.SetActive(true);
            }
        }
		
		// Resetting the panel position and the clip range's x and y to 0 returns the scroll view
		// to its origin; clipRange is read back between the two writes.
		levelDisplayPanel.transform.localPosition = levelDisplayPanelPosition;
		Vector4 levelClip = levelDisplayPanel.clipRange;
		levelClip.y = 0;
		levelDisplayPanel.clipRange = levelClip;
		levelClip = levelDisplayPanel.clipRange;
		levelClip.x = 0;
		levelDisplayPanel.clipRange = levelClip;
		levelDisplayRootTable.Reposition();

		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}

	//select a level
    public void SelectLevel(PvpeventCampainData _event)
	{
        // The checks run in order: cooldown, then score, then part counts, and the first failure
        // stops the selection.
        if (_event.cd > 0)
        {
            // The callback is cleared so the one-button popup only closes.
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallPopupOneButton("", GlobalFormulaForEquipSystem.GetACutFormString(CSWaitCd), "OK");
        }
        //check score
        else if (curScore < _event.accessSore)
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallPopupOneButton("", GlobalFormulaForEquipSystem.GetACutFormString(CSNoAccess), "OK");
        }
        else
        {
            // Checks part slots 0, 1 and 2; if any returns false, the method returns and the
            // opponent list is not opened.
            for (int i = 0; i < 3; i++)
            {
                if (PlayerData.singleTon.ChekPartCountAvailible(i) == false)
                    return;
            }

            // Stored globally; StartAllieSelect and TapPvpApply read its myKey.
            GlobalOption.selectPvpEvent = _event;
            StartCoroutine(StartAllieSelect());
        }
	}

    public IEnumerator StartAllieSelect()
    {
        yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());

        levelSelectRoot.SetActive(false);
        allieSelectRoot.SetActive(true);

        PvpDisplayer newAllieDisplay = null;


        // The animation is finished without waiting, so the opponent fetch below happens while the
        // empty list is already visible.
        StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());

        // Fetches the opponents for this event key into FriendManager.newResultFriendList, which
        // the loop below reads.
        yield return StartCoroutine(FriendManager.singleTon.GetEventEnemysNew(GlobalOption.selectPvpEvent.myKey));

        foreach (Transform child in allieDisplayRoot)
        {
            GameObject.Destroy(child.gameObject);
        }
        // Waits a frame so that the deferred Destroy calls finish before the new entries are
        // added.
        yield return null;

        for (int i = 0; i < FriendManager.singleTon.newResultFriendList.Count; i++)
        {
            // The PvP prefab is used when battleType is 0 and the B prefab for robot battles.
            if (battleType == 0)
                newAllieDisplay = (PvpDisplayer)Instantiate(allieDisplayPrefab);
            else
                newAllieDisplay = (PvpDisplayer)Instantiate(allieDisplayPrefabB);

            newAllieDisplay.transform.parent = allieDisplayRoot;
            newAllieDisplay.Inti(FriendManager.singleTon.newResultFriendList[i]);
            newAllieDisplay.gameObject.SetActive(true);
        }
        
        // Same scroll reset as the event list, done after the entries are rebuilt.
        allieDisplayPanel.transform.localPosition = allieDisplayPanelPosition;
        Vector4 allieClip = allieDisplayPanel.clipRange;
        allieClip.y = 0;
        allieDisplayPanel.clipRange = allieClip;
        allieClip = allieDisplayPanel.clipRange;
        allieClip.x = 0;
        allieDisplayPanel.clipRange = allieClip;
        allieDisplayRootTable.Reposition();
    }




    public IEnumerator TapPvpApply(FriendData fd)
    {
        int fuleCost = 0;
        if (battleType == 0)
            fuleCost = pvpFuelCost;
        else
            fuleCost = pvrobotFuelCost;

        // A negative amount consumes energy; when this returns false, no mode, selection or
        // request is made.
        if (PlayerData.singleTon.AddOrConsumeEnergy(-fuleCost))
        {
            if (battleType == 0)
                GlobalOption.gameMode = 4;
            else
                GlobalOption.gameMode = 5;

            // The chosen opponent is stored globally for the battle scene, before the request is
            // sent.
            GlobalOption.selectedFriend = fd;
            WWWForm form = new WWWForm();
            // Sends the opponent's userID as "eid" and the selected event's key as "actv_id".
            form.AddField("eid", fd.userID);
            form.AddField("actv_id", GlobalOption.selectPvpEvent.myKey);

            NetDataHash resultHash = new NetDataHash();

            if (battleType == 0)
                yield return StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/actv/pvp_preprocess1/", form, resultHash, true));
            else
                yield return StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/actv/pvp_robot_preprocess1/", form, resultHash, true));

            if (resultHash.isValid)
            {
                // The "enemy" table's "tanks" and "formation" entries, plus the whole table,
                // become the opponent's battle data; only a valid reply sets this and goes on to
                // load MainGame.
                fd.SetBattleData((resultHash.hash["enemy"] as Hashtable)["tanks"] as Hashtable, (resultHash.hash["enemy"] as Hashtable)["formation"] as string, resultHash.hash["enemy"] as Hashtable);

                //load battle
                StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
            }
        }
    }
}
