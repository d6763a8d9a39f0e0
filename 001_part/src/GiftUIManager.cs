/// <summary>
/// Runs the gift list screen. On Start it fetches the gift list into GiftManager and then rebuilds
/// the rows. FinsihAMission claims one gift and rebuilds, and SendGiftCode submits a typed code and
/// refetches and rebuilds on success. Reflesh destroys the old rows, waits a frame, and creates up
/// to 100 rows from GiftManager.giftDic. It then restores the panel position, zeroes the clip
/// offsets and repositions the table. singleTon points to whichever instance woke last.
/// </summary>
[System.Serializable]
public class GiftUIManager : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static GiftUIManager singleTon;
    [System.NonSerialized]
    public static string enableCode;

    public UnityEngine.Transform missionRoot;
    public UnityEngine.Transform missionRootTemp;
    public UITable missionRootTable;
    public UIPanel missionPanel;
    public UnityEngine.Vector3 missionPanelPosition;
    public GiftDisplayer missionPrefab;
    public UnityEngine.GameObject codeGroup;
    public UIInput giftInput;
    
    private Gift tempMissionData;

    public virtual void Awake()
    {
        singleTon = this;
        missionPanelPosition = missionPanel.transform.localPosition;
        // The code entry group is shown only when enableCode contains "1"; if enableCode is still
        // null, Contains throws here.
        codeGroup.SetActive(enableCode.Contains("1"));
    }

    public new System.Collections.IEnumerator Start()
    {
        // The fetch finishes before Reflesh starts, so the rows are built from the new dictionary.
        yield return StartCoroutine_Auto(GetGift());
        StartCoroutine_Auto(Reflesh());
    }

    public new void Inti()
    {

    }

    public new System.Collections.IEnumerator GetGift()
    {
        // haveGift is cleared before the request and is not set again in this method.
        GiftManager.haveGift = false;
        UnityEngine.WWWForm form = new UnityEngine.WWWForm();

        NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("user/gift/list/", form, resultHash, true));
        // Only a valid reply replaces the dictionary; otherwise the previous gifts stay.
        if (resultHash.isValid)
            GiftManager.singleTon.IntiGifts(resultHash.hash["gifts"] as System.Collections.Hashtable);
    }

    public System.Collections.IEnumerator Reflesh()
    {
        MissionManager.singleTon.RefleshMissionStat();

        GiftDisplayer newMissionDisplayer = null;
        foreach (UnityEngine.Transform child in missionRoot)
        {
            // Destroy is delayed by 0.01 s, so the old children remain under missionRoot for a
            // moment, carrying this name.
            child.name = "zzz";
            UnityEngine.Object.Destroy(child.gameObject, 0.01F);
        }
        yield return null; //消去一frame。
        int totalCount = 0;
        foreach (System.Collections.Generic.KeyValuePair<int, Gift> entry in GiftManager.singleTon.giftDic)
        {
            totalCount++;
            // Caps the list at 100 rows: the 101st entry raises totalCount to 101 and breaks.
            if (totalCount > 100)
            {
                break;
            }
            tempMissionData = entry.Value;
            newMissionDisplayer = UnityEngine.Object.Instantiate(missionPrefab) as GiftDisplayer;
            newMissionDisplayer.myTF.parent = missionRoot;
            newMissionDisplayer.Inti(tempMissionData);
            newMissionDisplayer.gameObject.SetActive(true);
        }
        // Restores the position saved in Awake. Vector4 is a struct, so each clip-range change
        // below is made on a copy and written back.
        missionPanel.transform.localPosition = missionPanelPosition;
        UnityEngine.Vector4 clipRangeY;
        int offsetY = 0;
        clipRangeY = missionPanel.clipRange;
        clipRangeY.y = offsetY;

        missionPanel.clipRange = clipRangeY;
        UnityEngine.Vector4 clipRangeX;
        int offsetX = 0;
        clipRangeX = missionPanel.clipRange;
        clipRangeX.x = offsetX;

        missionPanel.clipRange = clipRangeX;

        // Runs after all rows are parented, so the table lays out the new set.
        missionRootTable.Reposition();
    }

    public System.Collections.IEnumerator FinsihAMission(Gift data)
    {
        // Waits for the claim to finish before rebuilding, so the claimed id is already gone from
        // giftDic.
        yield return StartCoroutine_Auto(GiftManager.singleTon.GetGift(data.giftid));
        StartCoroutine_Auto(Reflesh());
    }

    public new System.Collections.IEnumerator SendGiftCode()
    {
        if (!string.IsNullOrEmpty(giftInput.text))
        {
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();
            NetDataHash resultHash = new NetDataHash();
            form.AddField("plt_code", giftInput.text);
            yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("user/convert/gift/", form, resultHash, true));
            if (resultHash.isValid)
            {
                yield return StartCoroutine_Auto(GetGift());
                StartCoroutine_Auto(Reflesh());
            }
            // The input is cleared whether or not the server accepted the code.
            giftInput.text = string.Empty;
        }
    }
}
