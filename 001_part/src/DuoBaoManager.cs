/*
 * Drives the loot screen, which has a tab listing the player's shards filtered by type, a tab
 * listing driver shards, and a window of opponents who can be robbed of a chosen chip.
 * qiangDuoListMess posts a chip id to the server, fills the static SeizeDatas list and hands off
 * to qiangDuoShow, which draws four entries per page. butRefresh pages through that list and
 * fetches a new one past the last full page. Static fields such as chipID, attackScreenReturn,
 * SeizeDatas, shardStr and refreshFrequency outlive scene loads, so Start uses them to choose
 * between the opponent list and the shard tabs. ReturnDuoBaoWindow either leaves for the
 * PartManagement scene or restores the tabs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class DuoBaoManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later manager destroys its own GameObject in Awake.
    /// </summary>
    public static DuoBaoManager singleTon;
    public GameObject bgWindow;
    public GameObject duoBaoWindow;

        public GameObject duoBaoDriverWindow;

    public GameObject duoBaoShardWindow;
    public GameObject qiangDuoWindow;


    public UILabel CDLabel;
    public UILabel chassicLabel;
    public UILabel turretLabel;
    public UILabel changeOpponentLabel;



    /// <summary>
    /// When true, Start redraws the cached SeizeDatas instead of fetching; ReturnDuoBaoWindow
    /// clears it.
    /// </summary>
    public static bool attackScreenReturn=false;
    /// <summary>
    /// Static, so the last fetched opponent list survives leaving and re-entering the scene.
    /// </summary>
    public static List<SeizeEquip> SeizeDatas = new List<SeizeEquip>();
    /// <summary>
    /// Tab filter: a shard is listed when its base equip type occurs as a substring of this string;
    /// SwitchWindow sets it to "Driver" for the driver tab.
    /// </summary>
    public static string shardStr = "1Shell2Engine3Armor4Radio";
    /// <summary>
    /// Zero-based page index into SeizeDatas, at four entries per page.
    /// </summary>
    public static int refreshFrequency = 0;
    public Vector3 SeizePanelPosition;
    public Transform SeizeRoot;
    public UITable SeizeRootTable;
    public UIPanel SeizePanel;
    public DuoBaoDisplayer SeizePrefab;



    public Transform shardRootRoot;
    public UITable shardRootTable;
    public UIPanel shardRootPanel;
    public Vector3 shardRootPosition;
    public DuoBaoShardDisplayer shardRootPrefab;

    public Transform driverRootRoot;
    public UITable driverRootTable;
    public UIPanel driverRootPanel;
    public Vector3 driverRootPosition;
    public DuoBaoShardDisplayer driverRootPrefab;


    /// <summary>
    /// Non-empty means the screen was opened for one chip; ReturnDuoBaoWindow then leaves the scene
    /// instead of showing the tabs.
    /// </summary>
    public static string chipID=string.Empty;
    public static string myChipID;

    /// <summary>
    /// Only checked for "Driver", to pick the storage type when returning to PartManagement.
    /// </summary>
    public static string in_ToDuoBaoPath = string.Empty;
    void Awake()
    {
        // A destroyed Unity object compares as false, so a new manager can replace a destroyed
        // one.
        if (!singleTon)
            singleTon = this;
        else
            GameObject.Destroy(gameObject);
    }
    void Start()
    {
	    chassicLabel.text=LocLang.GetLocString("DuoBao_equip");
	    turretLabel.text=LocLang.GetLocString("DuoBao_Driver");
	    changeOpponentLabel.text=LocLang.GetLocString("DuoBao_change");
	    // Saves the panels' starting positions so the show coroutines can scroll them back to the
	    // top.
	    shardRootPosition=shardRootPanel.transform.localPosition;
	    SeizePanelPosition=SeizePanel.transform.localPosition;
            // With a chip id, a return from an attack redraws the cached list and otherwise a new
            // list is fetched. With no chip id, a return still redraws the cache, and otherwise
            // the cache is cleared and the stored tab is shown.
            if(chipID!=string.Empty)
            {
                if(attackScreenReturn)
                {
		    ToQiangDuoWindow();
		    StartCoroutine(qiangDuoShow());
                }
                else
                  StartCoroutine(qiangDuoListMess(chipID));
        
            }
            else
            {
                if(attackScreenReturn)
                {
                ToQiangDuoWindow();
                StartCoroutine(qiangDuoShow());
                }
                else
                {
                    SeizeDatas.Clear();
                    SwitchWindow(shardStr);
                }
            }
    }

    void Update()
    {
        if (Timer.freewar > 0)
        {
            // Rewritten every frame while Timer.freewar is positive, with the remaining time
            // formatted by floatToTime.
            CDLabel.text = LocLang.GetLocString("DuoBao_CDTime") + " " + GlobalFormulaForEquipSystem.floatToTime((float)Timer.freewar);
        }
        else
        {
            CDLabel.text = LocLang.GetLocString("DuoBao_CDNoStart");
        }
    }

    public void SwitchWindow(string _id)
    {
        // Stored first because both show coroutines filter with shardStr.
        shardStr = _id;
        
        if (shardStr == "Driver")
        {
            duoBaoShardWindow.SetActive(false);
            duoBaoDriverWindow.SetActive(true);
            StartCoroutine(GotoDriverShow());
        }
        else
        {
            duoBaoDriverWindow.SetActive(false);
            duoBaoShardWindow.SetActive(true);
            StartCoroutine(GotoShardShow());
        }
    }

    public IEnumerator ReturnDuoBaoWindow()
    {

        // A chip id means the screen was entered for one chip, so the return goes to
        // PartManagement: storage type 2 if the entry path contains "Driver", 1 otherwise.
        if (chipID != string.Empty)
        {
            chipID = string.Empty;
            attackScreenReturn = false;
            if(in_ToDuoBaoPath.Contains("Driver"))
            {
                PartManagementManager.stroageType=2;
                NGUITapAndGoToAnotherScene.sceneKeyCode="Factory_Shard";
                yield return StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PartManagement"));
            }
            else
            {
                PartManagementManager.stroageType=1;
                NGUITapAndGoToAnotherScene.sceneKeyCode="Factory_Shard";
                yield return StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PartManagement"));
            }
        }
        else
        {
	// Without a chip id, this hides the opponent window and rebuilds the current tab.
	attackScreenReturn = false;
        bgWindow.SetActive(true);
        duoBaoWindow.SetActive(true);
        qiangDuoWindow.SetActive(false);
        SwitchWindow(shardStr);
        }
    }
    public void ToQiangDuoWindow()
    {
        bgWindow.SetActive(false);
        duoBaoWindow.SetActive(false);
        qiangDuoWindow.SetActive(true);
    }
    public void qiangDuoListMess2(string chip_id)
    {
        StartCoroutine(qiangDuoListMess(chip_id));
    }
    public IEnumerator qiangDuoListMess(string chip_id)
    {
        ToQiangDuoWindow();
        myChipID = chip_id;
        // Each fresh fetch starts again on page 0.
        refreshFrequency = 0;
        Hashtable Datas=null;
        WWWForm form = new WWWForm();
        form.AddField("chip_id", myChipID);
        NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("activity/loot/refresh/", form,resultHash, true));
        if(resultHash.isValid)
        {
            // Each key/value pair of the reply becomes one SeizeEquip, and Hashtable order is not
            // fixed, so entry order can differ between fetches. An invalid reply leaves the old
            // list and the screen unchanged.
            Datas = resultHash.hash;
            SeizeDatas.Clear();
            foreach (DictionaryEntry de in Datas)
            {
                SeizeEquip newData = new SeizeEquip(de.Key as string, de.Value as Hashtable);
                SeizeDatas.Add(newData);
            }
            StartCoroutine(qiangDuoShow());

        }

    }
    public IEnumerator qiangDuoShow()
    {
        DuoBaoDisplayer newSeizeDisplay = null;
        // Destroy takes effect at the end of the frame, so the coroutine waits one frame before
        // building rows, keeping old children out of the table's layout.
        foreach (Transform child in SeizeRoot)
        {
            Destroy(child.gameObject);
        }
        yield return null;
        if (SeizeDatas.Count != 0)
        {
            // Builds up to four rows from the current page; a shorter page shows only the
            // entries it has.
            for (int i = 0; i < 4 && 4 * refreshFrequency + i < SeizeDatas.Count; i++)
            {
                newSeizeDisplay = Instantiate(SeizePrefab) as DuoBaoDisplayer;
                newSeizeDisplay.transform.parent = SeizeRoot;
                newSeizeDisplay.Inti(SeizeDatas[4 * refreshFrequency + i]);
                newSeizeDisplay.gameObject.SetActive(true);
            }
            // Moves the panel back to its saved position and zeroes the clip offset, scrolling
            // back to the top before the table lays out the rows.
            SeizePanel.transform.localPosition = SeizePanelPosition;
   
            Vector4 seizeClip = SeizePanel.clipRange;
            seizeClip.y = 0;
            SeizePanel.clipRange = seizeClip;
            seizeClip = SeizePanel.clipRange;
            seizeClip.x = 0;
            SeizePanel.clipRange = seizeClip;
            SeizeRootTable.Reposition();   
        }
    }
    public void butRefresh()
    {
        // Count/4 is integer division. With 10 entries it is 2, so the first press shows page 1
        // (entries 4 to 7) and the second press fetches a new list starting at page 0.
        refreshFrequency++;
        if (SeizeDatas.Count != 0 && refreshFrequency < Mathf.FloorToInt(SeizeDatas.Count/4))
        {
            StartCoroutine(qiangDuoShow());
        }
        else
        {
            StartCoroutine(qiangDuoListMess(myChipID));
        }
    }
    public void GotoShardShow2()
    {
        StartCoroutine(GotoShardShow());
    }

    public IEnumerator GotoShardShow()
    {
        DuoBaoShardDisplayer newShardDisplayer = null;
        foreach (Transform child in shardRootRoot)
        {
            Destroy(child.gameObject);
        }
        yield return null;

        for(int i=0;i<PlayerData.singleTon.partShards.Count;i++)
        {
            // A row is built only for a shard the player holds at least one of and whose type
            // appears in shardStr; with the default filter, a shard of type "Engine" matches.
            if(PlayerData.singleTon.partShards[i].myShardCount>0&&shardStr.Contains(PlayerData.singleTon.partShards[i].myShardType.myBaseEquipType))
            {
                newShardDisplayer = Instantiate(shardRootPrefab) as DuoBaoShardDisplayer;
                newShardDisplayer.myTF.parent = shardRootRoot;
                newShardDisplayer.Inti(PlayerData.singleTon.partShards[i]);
                newShardDisplayer.gameObject.SetActive(true);
            }
        
        }

   
        // Same scroll reset as in qiangDuoShow.
        shardRootPanel.transform.localPosition = shardRootPosition;
        Vector4 shardClip = shardRootPanel.clipRange;
        shardClip.y = 0;
        shardRootPanel.clipRange = shardClip;
        shardClip = shardRootPanel.clipRange;
        shardClip.x = 0;
        shardRootPanel.clipRange = shardClip;

        shardRootTable.Reposition();   

    }
    /// <summary>
    /// Works like GotoShardShow on the driver panel; SwitchWindow calls it with shardStr set to
    /// "Driver", so it lists held shards whose type is a substring of "Driver".
    /// </summary>
    public IEnumerator GotoDriverShow()
    {
        DuoBaoShardDisplayer newDriverDisplayer = null;
        foreach (Transform child in driverRootRoot)
        {
            Destroy(child.gameObject);
        }
        yield return null;
        for(int i=0;i<PlayerData.singleTon.partShards.Count;i++)
        {
            if(PlayerData.singleTon.partShards[i].myShardCount>0&&shardStr.Contains(PlayerData.singleTon.partShards[i].myShardType.myBaseEquipType))
            {
                newDriverDisplayer = Instantiate(driverRootPrefab) as DuoBaoShardDisplayer;
                newDriverDisplayer.myTF.parent = driverRootRoot;
                newDriverDisplayer.Inti(PlayerData.singleTon.partShards[i]);
                newDriverDisplayer.gameObject.SetActive(true);
            }
        
        }


        driverRootPanel.transform.localPosition = driverRootPosition;
        Vector4 driverClip = driverRootPanel.clipRange;
        driverClip.y = 0;
        driverRootPanel.clipRange = driverClip;
        driverClip = driverRootPanel.clipRange;
        driverClip.x = 0;
        driverRootPanel.clipRange = driverClip;

        driverRootTable.Reposition();   

    }
}
