/*
 * Loads records from the occupy/history/ endpoint and rebuilds a scrollable list with one prefab
 * row per record. zhanLingZhanBaoShow starts the request, destoryMessage parses the reply into
 * Datas, and DealSlaveList replaces the old rows and resets the scroll. Start must run first so
 * the panel's home position is recorded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class zhanBaoButton : MonoBehaviour {

    public static zhanBaoButton mySelectMessage;

    public Vector3 destoryPanelPosition;

    public Transform destoryRoot;
    public UITable destoryRootTable;
    public UIPanel destoryPanel;
    public destoryListDisplayer destoryPrefab;

    public List<DestoryData> Datas = new List<DestoryData>();

    public void Start()
    {
        mySelectMessage = this;
        // Captured once so each rebuild can move the panel back to where it started.
        destoryPanelPosition = destoryPanel.transform.localPosition;
    }
    public void Update()
    {
    }
    public IEnumerator destoryMessage()
    {
        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();

        // Waits for the send to finish before reading resultHash. On an invalid result, Datas
        // keeps its previous entries and no rebuild starts.
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("occupy/history/", form, resultHash, true));

        if (resultHash.isValid == true)
        {
            Debug.Log(resultHash.rawData);
            Datas.Clear();

            Hashtable tempHash;


            Hashtable Hash = resultHash.hash;
            object tempResult = Hash["result"];

            UnityScript.Lang.Array tempArray = tempResult as UnityScript.Lang.Array;

            for (int i = 0; i < tempArray.length; i++)
            {
                tempHash = tempArray[i] as Hashtable;
                DestoryData newData = new DestoryData(tempHash);
                Datas.Add(newData);
            }

            StartCoroutine(DealSlaveList());

        }
    }
    public IEnumerator DealSlaveList()
    {

        yield return null;

        destoryListDisplayer newdestoryDisplay = null;
        foreach (Transform child in destoryRoot)
        {
            Destroy(child.gameObject);
        }
        // Destroy only takes effect at the end of the frame, so waiting one frame removes the old
        // rows before new ones are added and the table is repositioned.
        yield return null;
        foreach (DestoryData Data in Datas)
        {
            newdestoryDisplay = Instantiate(destoryPrefab) as destoryListDisplayer;
            newdestoryDisplay.transform.parent = destoryRoot;
            newdestoryDisplay.Inti(Data);
            newdestoryDisplay.gameObject.SetActive(true);
        }
        // Restoring the saved position and zeroing the clip's X and Y offsets together undo any
        // scrolling.
        destoryPanel.transform.localPosition = destoryPanelPosition;
        Vector4 clip = destoryPanel.clipRange;
        clip.y = 0;
        destoryPanel.clipRange = clip;
        clip = destoryPanel.clipRange;
        clip.x = 0;
        destoryPanel.clipRange = clip;

        destoryRootTable.Reposition();

    }
    public void zhanLingZhanBaoShow(int num)
    {
        // A value of 1 skips the fetch, and any other value reloads the history.
        if (num == 1)
            return;
        StartCoroutine(destoryMessage());
    }
}
