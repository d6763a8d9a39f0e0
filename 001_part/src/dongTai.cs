/*
 * Drives a two-tab guild screen: tab 1 lists news entries and any other number lists join
 * applications. WindowShow toggles the two windows and starts a fetch coroutine. That coroutine
 * posts an empty form through NetDatatransformer, waits for it and, on a valid reply, refills
 * dtDatas or sqDatas and starts the matching list coroutine. The list coroutines destroy the old
 * rows, wait one frame, add one prefab per item, then reset the panel and reposition the table.
 * Awake keeps one instance in singleTon, and Start sets selectButton for the tab buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class dongTai : MonoBehaviour {

    [System.NonSerialized]
    public static dongTai selectButton = null;
    [System.NonSerialized]
    public static dongTai singleTon = null;
    public int myTempAddUnionPlayerMembersCount = new int();
    public int selectButtonNum = 1;
    public GameObject dongTaiListWindow = null;
    public GameObject shenQingListWindow = null;
    public UILabel head_labelDT = null;
    public UILabel head_labelSQ = null;
    public Vector3 dtPanelPosition = new Vector3();
    public Transform dtRoot = null;
    public UITable dtRootTable = null;
    public UIPanel dtPanel = null;
    public dongtaiDisplayer dtPrefab = null;
    public Vector3 sqPanelPosition = new Vector3();
    public Transform sqRoot = null;
    public UITable sqRootTable = null;
    public UIPanel sqPanel = null;
    public shenQingDisplayer sqPrefab = null;
    public List<FriendData> sqDatas = null;
    public List<DongTaiData> dtDatas = null;

    public dongTai () {}
    public virtual void Awake () {
        // A second copy destroys its whole game object, so only the first instance stays in
        // singleTon.
        if (!singleTon) singleTon = this; else Destroy(this.gameObject);
    }

    // Use this for initialization
    public virtual void Start () {
        // dongTaiSelectButtonClick reads this field in OnClick and Update, and it is null until
        // Start runs.
        selectButton = this;
        WindowShow(1);
        // These positions are saved once here and restored after every list rebuild, returning
        // each list to its saved origin.
        dtPanelPosition = dtPanel.transform.localPosition;
        sqPanelPosition = sqPanel.transform.localPosition;
        head_labelDT.text = LocLang.GetLocString("yao_dongTai");
        head_labelSQ.text = LocLang.GetLocString("yao_shenQing");
    }
    public virtual void Update () {

    }
    public virtual void WindowShow (int num) {
        if (num == 1) {
            dongTaiListWindow.SetActive(true);
            shenQingListWindow.SetActive(false);
            StartCoroutine_Auto(this.dongTaiListMess());
        } else {
            shenQingListWindow.SetActive(true);
            dongTaiListWindow.SetActive(false);
            StartCoroutine_Auto(this.shenQingListMess());
        }
    }

    //动态
    public virtual IEnumerator dongTaiListMess () {
        System.Collections.Hashtable Data = null;
        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("guild/news/", form, resultHash, true));
        // On an invalid reply nothing is cleared, so the rows from the previous fetch stay on
        // screen.
        if (resultHash.isValid) {
            Data = resultHash.hash;
            this.dtDatas.Clear();
            UnityScript.Lang.Array Datas = Data["result"] as UnityScript.Lang.Array;
            for(int i = 0; i < Datas.length; ++i) {
                System.Collections.Hashtable tempHash = Datas[i] as System.Collections.Hashtable;
                DongTaiData newData = new DongTaiData(tempHash);
                dtDatas.Add(newData);
            }
            StartCoroutine_Auto(this.dongTaiList());
        }
    }
    public virtual IEnumerator dongTaiList() {
        dongtaiDisplayer newDtDisplay = null;
        foreach (Transform child in dtRoot) {
            GameObject.Destroy(child.gameObject);
        }
        // Destroy only takes effect at the end of the frame, so waiting one frame keeps the old
        // rows out of the table's Reposition.
        yield return null;
        foreach (DongTaiData Data in dtDatas) {
            newDtDisplay = GameObject.Instantiate(dtPrefab) as dongtaiDisplayer;
            newDtDisplay.transform.parent = dtRoot;
            newDtDisplay.Inti(Data);
            newDtDisplay.gameObject.SetActive(true);
        }
        dtPanel.transform.localPosition = this.dtPanelPosition;
        Vector4 dtClip = dtPanel.clipRange;
        // Zeroing the clip offset together with the position reset returns the scroll view to its
        // start.
        dtClip.y = dtClip.x = 0;
        dtPanel.clipRange = dtClip;
        dtRootTable.Reposition();
    }
    //申请列表
    public virtual IEnumerator shenQingListMess () {
        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("guild/apply/list/", form, resultHash, true));
        if (resultHash.isValid) {
            // The applications arrive under infos and are converted by FriendManager into
            // FriendData items for shenQingList.
            sqDatas = FriendManager.singleTon.HashToFriendsNew(resultHash.hash["infos"] as System.Collections.Hashtable);
            StartCoroutine_Auto(this.shenQingList());
        }
    }
    public virtual IEnumerator shenQingList() {
        shenQingDisplayer newsqDisplay = null;
        foreach (Transform child in sqRoot) {
            GameObject.Destroy(child.gameObject);
        }
        yield return null;
        foreach (FriendData Data in sqDatas) {
            newsqDisplay = GameObject.Instantiate(sqPrefab) as shenQingDisplayer;
            newsqDisplay.transform.parent = sqRoot;
            newsqDisplay.Inti(Data);
            newsqDisplay.gameObject.SetActive(true);
        }
        sqPanel.transform.localPosition = this.sqPanelPosition;
        Vector4 sqClip = sqPanel.clipRange;
        sqClip.y = sqClip.x = 0;
        sqPanel.clipRange = sqClip;
        sqRootTable.Reposition();
    }
}
