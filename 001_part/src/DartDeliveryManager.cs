/*
 * Runs an escort screen with two groups of panels: a transport side, where the player's convoy
 * crosses a scrolling snowfield and stops at random progress points to face raiders, and an
 * assault side, which launches other players' cars to be raided. RefreshStartInterface loads the
 * raid list and the escort status from the server, restores saved progress from PlayerPrefs, and
 * picks the panel to show. Update then advances the progress bar and tank until it reaches the
 * next sorted meet point, where Battle or Flee deals with the raider at index 0 of
 * transportEnemyUid. PlayerPrefs keys "isFinish", "jinDu" and "interface" carry state between
 * scene loads. Reaching full progress runs TransportFinish, whose popup callback starts the
 * refresh again.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DartDeliveryManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    [NonSerialized]
    public static DartDeliveryManager singleTon;

    /// <summary>
    /// True when no convoy is running. StartTransport clears it, TransportFinish sets it, and
    /// RefreshStartInterface reloads it from PlayerPrefs "isFinish".
    /// </summary>
    [NonSerialized]
    public static bool transportIsFinish = true;

    /// <summary>
    /// 0 selects the transport panels and 1 the assault panels. Update launches moving cars only
    /// while this is 1.
    /// </summary>
    public int curGroup;

    /// <summary>
    /// Indexed by pnlIndex in RefreshInterface: 0 is the start panel, 1 is shown while the convoy
    /// moves, and 2 at a raider encounter.
    /// </summary>
    public GameObject[] transportGroups;

    public GameObject[] assaultGroups;

    public GameObject transportAnimGroup;

    public UILabel battleRank;

    public UILabel transportReward;

    public UILabel surplusTransportTimes;

    public UITexture carPic;

    public Texture[] carPics;

    public UILabel tiShi;

    public GameObject[] goBtns;

    public Transform tankPic;

    public Transform tankStartPoint;

    public Transform tankEndPoint;

    public UISprite progressBarPic;

    public UITexture snowFieldPic;

    public UITexture carPic2;

    public UILabel transportReward2;

    public UISprite[] touxiangPics;

    public UILabel[] userInfos;

    public UILabel surplusAssaultTimes;

    public CarBtnPrefab carData;

    public Transform carRoot;

    public GameObject[] cheLiangInfo;

    public GameObject[] jieBiaoBtnGray;

    /// <summary>
    /// Remaining transports for the day, from "cur_transport_times". At zero the start button is
    /// swapped for goBtns[1].
    /// </summary>
    private int benRiCiShu;

    /// <summary>
    /// Keys of transportEnemy in enumeration order. Index 0 is the raider faced at the next or
    /// current stop.
    /// </summary>
    private UnityScript.Lang.Array transportEnemyUid = new UnityScript.Lang.Array();

    private Hashtable transportEnemy;

    private Hashtable enemyList;

    private UnityScript.Lang.Array enemyListUid = new UnityScript.Lang.Array();

    /// <summary>
    /// Progress fractions at which the convoy stops, one per raider, kept sorted ascending so
    /// Update only has to check index 0.
    /// </summary>
    private UnityScript.Lang.Array meetEnemyTime = new UnityScript.Lang.Array();

    private float snowFieldMoveSpeed = 0.3f;

    private float tankMoveSpeed = 0.05f;

    private bool tankCanMove;

    private string curInterfaceName;

    private Hashtable curCarData;

    /// <summary>
    /// One launch countdown in seconds per slot index passed to CarBtnPrefab.Go.
    /// </summary>
    private float[] refreshCarTime = new float[3];

    /// <summary>
    /// x bounds the short delay, [0,4), used at start and when no car is waiting. The range x..y,
    /// [4,10), is the delay after a launch.
    /// </summary>
    private Vector2 intervalTime = new Vector2((float)4, (float)10);

    /// <summary>
    /// Loop counter kept as a field and reused by Start, Update, RefreshStartInterface,
    /// RefreshInterface and JieBiaoXianShi.
    /// </summary>
    private int i;

    private int j;

    public virtual void Awake()
    {
        singleTon = this;
    }

    public virtual void Start()
    {
        i = 0;
        while (i < ((global::System.Array)refreshCarTime).Length)
        {
            // Random first delays keep the three slots from launching together.
            refreshCarTime[i] = UnityEngine.Random.Range(0f, intervalTime.x);
            i++;
        }
        StartCoroutine_Auto(RefreshStartInterface());
    }

    public virtual void Update()
    {
        if (curGroup == 1)
        {
            i = 0;
            while (i < ((global::System.Array)refreshCarTime).Length)
            {
                refreshCarTime[i] = refreshCarTime[i] - Time.deltaTime;
                if (!(refreshCarTime[i] > 0))
                {
                    // When no car is waiting, the slot retries after a shorter delay instead of
                    // waiting a full interval.
                    if (CarBtnPrefab.surplusCars.Count > 0)
                    {
                        CarBtnPrefab.surplusCars[0].Go(i);
                        refreshCarTime[i] = UnityEngine.Random.Range(intervalTime.x, intervalTime.y);
                    }
                    else
                    {
                        refreshCarTime[i] = UnityEngine.Random.Range(0f, intervalTime.x);
                    }
                }
                i++;
            }
        }
        if (tankCanMove)
        {
            if (!UICamera.noFuckingControl)
            {
                // The UICamera flag stays raised for the whole movement and is lowered at each
                // stop below.
                UICamera.noFuckingControl = true;
            }
            Rect uvRect = snowFieldPic.uvRect;
            // Scrolling the texture's UV at 0.3 per second makes the snowfield appear to pass
            // under the tank.
            uvRect.y = snowFieldPic.uvRect.y + Time.deltaTime * snowFieldMoveSpeed;
            snowFieldPic.uvRect = uvRect;
            // Progress grows 0.05 per second, so a full run from 0 to 1 takes 20 seconds.
            progressBarPic.fillAmount = progressBarPic.fillAmount + Time.deltaTime * tankMoveSpeed;
            // Example: stops [0.42, 0.8] and fill 0.41 + 0.02 = 0.43. Progress is clamped back to
            // 0.42, that stop is removed, the value is saved as "jinDu" so a reload resumes here,
            // and encounter panel 2 opens.
            if (((global::System.Collections.CollectionBase)meetEnemyTime).Count > 0 && !(progressBarPic.fillAmount < float.Parse(meetEnemyTime[0].ToString())))
            {
                progressBarPic.fillAmount = float.Parse(meetEnemyTime[0].ToString());
                ((global::System.Collections.CollectionBase)meetEnemyTime).RemoveAt(0);
                tankCanMove = false;
                UICamera.noFuckingControl = false;
                PlayerPrefs.SetFloat("jinDu", progressBarPic.fillAmount);
                PlayerPrefs.Save();
                RefreshInterface(0, 2);
            }
            // At full progress the bar is pinned to 1 and the finish request is sent once, because
            // tankCanMove is cleared here.
            if (!(progressBarPic.fillAmount < (float)1))
            {
                progressBarPic.fillAmount = (float)1;
                tankCanMove = false;
                UICamera.noFuckingControl = false;
                StartCoroutine_Auto(TransportFinish());
            }
            Vector3 position = tankPic.position;
            // The tank's x is linearly interpolated between the two markers by the progress
            // fraction.
            position.x = tankStartPoint.position.x + (tankEndPoint.position.x - tankStartPoint.position.x) * progressBarPic.fillAmount;
            tankPic.position = position;
        }
    }

    /// <summary>
    /// Reports completion to the server. Only on a valid reply does it show the money gained,
    /// register BackToDartDelivery as the popup callback, and mark the run finished in memory and
    /// in PlayerPrefs.
    /// </summary>
    public virtual IEnumerator TransportFinish()
    {
        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("escort/attack_finish/", form, resultHash, true));
        if (resultHash.isValid)
        {
            PopupManager.SetCallBack(gameObject, "BackToDartDelivery");
            PopupManager.CallPopupOneButton(string.Empty, "运输奖励 金钱 +" + (resultHash.hash["money_add"] as string), "OK");
            transportIsFinish = true;
            PlayerPrefs.SetInt("isFinish", 1);
            PlayerPrefs.Save();
        }
    }

    public virtual void BackToDartDelivery(string str)
    {
        StartCoroutine_Auto(RefreshStartInterface());
    }

    /// <summary>
    /// Two requests in sequence. "rob_list" builds the assault cars, and "show" fills the transport
    /// panels and decides whether a convoy is still under way. If "show" fails, the coroutine stops
    /// before any panel is chosen.
    /// </summary>
    public virtual IEnumerator RefreshStartInterface()
    {
        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("escort/rob_list/", form, resultHash, true));
        if (resultHash.isValid)
        {
            // Hides the raid details and shows the gray buttons until SelectCar picks a target.
            JieBiaoXianShi(false);
            enemyList = resultHash.hash;
            ((global::System.Collections.CollectionBase)enemyListUid).Clear();
            CarBtnPrefab.surplusCars.Clear();
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(enemyList.Keys);
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                if (!(current is string))
                {
                    current = RuntimeServices.Coerce(current, typeof(string));
                }
                string eKey = (string)current;
                enemyListUid.Add(eKey);
                UnityRuntimeServices.Update(enumerator, eKey);
                Hashtable tmpHash = enemyList[eKey] as Hashtable;
                UnityRuntimeServices.Update(enumerator, eKey);
                // Hashtable.Add throws if an entry already has a "uid" key. The key is stored so
                // Jiebiao can read the target's id later.
                tmpHash.Add("uid", eKey);
                UnityRuntimeServices.Update(enumerator, eKey);
                CarBtnPrefab tmpCarData = null;
                tmpCarData = UnityEngine.Object.Instantiate(carData) as CarBtnPrefab;
                tmpCarData.transform.parent = carRoot;
                tmpCarData.Init(tmpHash);
                // Reparenting through transform.parent keeps world scale, so the prefab's local
                // scale is copied back.
                tmpCarData.gameObject.transform.localScale = carData.gameObject.transform.localScale;
                tmpCarData.gameObject.SetActive(true);
            }
            // Moves each car with carLevel above 0 earlier, so it sits at most 3–5 places after
            // the previous one. Example: with leveled cars at 0 and 7, the first sets the index to
            // 0. The second gets 0 + 4 = 4 < 7, so it is swapped into place 4.
            int tmpCarIndex = -1;
            for (i = 0; i < CarBtnPrefab.surplusCars.Count; i++)
            {
                if (CarBtnPrefab.surplusCars[i].carLevel <= 0)
                {
                    continue;
                }
                tmpCarIndex += UnityEngine.Random.Range(3, 6);
                if (tmpCarIndex < i)
                {
                    CarBtnPrefab tmpCar = CarBtnPrefab.surplusCars[i];
                    CarBtnPrefab.surplusCars[i] = CarBtnPrefab.surplusCars[tmpCarIndex];
                    CarBtnPrefab.surplusCars[tmpCarIndex] = tmpCar;
                }
                else
                {
                    tmpCarIndex = i;
                }
            }
        }
        // Defaulting to 1 treats a missing key as a finished run.
        transportIsFinish = PlayerPrefs.GetInt("isFinish", 1) != 0;
        form = new WWWForm();
        resultHash = new NetDataHash();
        yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("escort/show/", form, resultHash, true));
        if (!resultHash.isValid)
        {
            yield break;
        }
        // The same reward is shown on the start panel and the moving panel.
        transportReward2.text = transportReward.text = "$ " + int.Parse((resultHash.hash["transport_award"] as Hashtable)["award_money"] as string).ToString();
        benRiCiShu = int.Parse(resultHash.hash["cur_transport_times"] as string);
        surplusTransportTimes.text = "剩余次数 " + benRiCiShu;
        if (benRiCiShu == 0)
        {
            tiShi.text = "本日运输次数已用尽";
            goBtns[0].SetActive(false);
            goBtns[1].SetActive(true);
        }
        surplusAssaultTimes.text = (resultHash.hash["cur_rob_times"] as string) + "/" + (resultHash.hash["max_rob_times"] as string);
        // The text before "/" is read as the remaining raid count.
        if (benRiCiShu == 0 && surplusAssaultTimes.text.Substring(0, surplusAssaultTimes.text.IndexOf("/")) == "0")
        {
            // The escort warning is removed only when both transports and raids are used up.
            WarningManager.RemoveWarning("escort");
        }
        // "transport_scale" is used directly as an index into carPics.
        carPic2.material.mainTexture = carPic.material.mainTexture = carPics[int.Parse(resultHash.hash["transport_scale"] as string)];
        // Only when the server and the local flag both report the run finished does the saved tab
        // open. Otherwise the running convoy is resumed below.
        if (bool.Parse(resultHash.hash["attack_finished"] as string) && transportIsFinish)
        {
            curGroup = PlayerPrefs.GetInt("interface");
            if (curGroup == 0)
            {
                RefreshInterface(0, 0);
            }
            else
            {
                RefreshInterface(1, 0);
            }
            yield break;
        }
        transportEnemy = (resultHash.hash["attack_uids"] as Hashtable);
        ((global::System.Collections.CollectionBase)transportEnemyUid).Clear();
        ((global::System.Collections.CollectionBase)meetEnemyTime).Clear();
        float jinDu;
        // A value of 0 means no saved progress, because GetFloat defaults to 0 and StartTransport
        // deletes the key. Progress is then estimated: no raiders gives 0.9, and 2 raiders give 1
        // - 2/5 = 0.6.
        if ((jinDu = PlayerPrefs.GetFloat("jinDu")) == 0f)
        {
            if (transportEnemy.Count == 0)
            {
                jinDu = 0.9f;
            }
            else
            {
                jinDu = 1 - (float)transportEnemy.Count / 5;
            }
        }
        IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(transportEnemy.Keys);
        while (enumerator2.MoveNext())
        {
            object current2 = enumerator2.Current;
            if (!(current2 is string))
            {
                current2 = RuntimeServices.Coerce(current2, typeof(string));
            }
            string tKey = (string)current2;
            transportEnemyUid.Add(tKey);
            UnityRuntimeServices.Update(enumerator2, tKey);
            // Stops are drawn between the resume point and 1, so every remaining stop lies ahead
            // of the tank.
            meetEnemyTime.Add(UnityEngine.Random.Range(jinDu, (float)1));
        }
        meetEnemyTime.Sort();
        RefreshInterface(0, 1);
        tankCanMove = true;
        progressBarPic.fillAmount = jinDu;
    }

    /// <summary>
    /// Fights the raider at index 0 in game mode 30. It loads that player's tanks and formation
    /// from "friend/equip" and then loads MainGame. The raider is not removed from the lists here.
    /// </summary>
    public virtual IEnumerator Battle()
    {
        GlobalOption.gameMode = 30;
        FriendData myFd = new FriendData();
        myFd.userID = transportEnemyUid[0].ToString();
        GlobalOption.selectedFriend = myFd;
        WWWForm form = new WWWForm();
        form.AddField("fid", myFd.userID);
        NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("friend/equip/", form, resultHash, true));
        if (resultHash.isValid)
        {
            myFd.SetBattleData(resultHash.hash["tanks"] as Hashtable, resultHash.hash["formation"] as string, resultHash.hash);
            StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("MainGame"));
        }
    }

    /// <summary>
    /// Calls "escort/assist" for the raider at index 0. On success it drops that raider from
    /// transportEnemy and transportEnemyUid, shows the returned reward, and resumes movement from
    /// the stop.
    /// </summary>
    public virtual IEnumerator Flee()
    {
        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        form.AddField("eid", transportEnemyUid[0].ToString());
        yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("escort/assist/", form, resultHash, true));
        if (resultHash.isValid)
        {
            transportEnemy.Remove(transportEnemyUid[0].ToString());
            ((global::System.Collections.CollectionBase)transportEnemyUid).RemoveAt(0);
            transportReward2.text = transportReward.text = "$ " + int.Parse(resultHash.hash["award_money"] as string).ToString();
            RefreshInterface(0, 1);
            tankCanMove = true;
        }
    }

    /// <summary>
    /// Activates only the panel matching both group and index, and deactivates every other panel in
    /// both arrays. curInterfaceName records the pair as two digits, such as "02".
    /// </summary>
    public virtual void RefreshInterface(int groupIndex, int pnlIndex)
    {
        curInterfaceName = groupIndex + string.Empty + pnlIndex;
        i = 0;
        while (i < ((global::System.Array)transportGroups).Length)
        {
            GameObject transportGroup = transportGroups[i];
            transportGroup.SetActive(groupIndex == 0 && i == pnlIndex);
            i++;
        }
        i = 0;
        while (i < ((global::System.Array)assaultGroups).Length)
        {
            GameObject assaultGroup = assaultGroups[i];
            assaultGroup.SetActive(groupIndex == 1 && i == pnlIndex);
            i++;
        }
        if (groupIndex == 0)
        {
            switch (pnlIndex)
            {
            case 0:
                battleRank.text = "战斗力 " + PlayerData.singleTon.CountBattleRank();
                break;
            case 2:
                // Sprite names are "0" plus the element number plus 1; for example, avatar 2 gives
                // "03".
                touxiangPics[0].spriteName = "0" + (PlayerData.singleTon.playerAvatar + 1);
                // Panel 2 reads transportEnemyUid[0], so it needs a current raider to be present.
                touxiangPics[1].spriteName = "0" + (int.Parse((transportEnemy[transportEnemyUid[0].ToString()] as Hashtable)["element"] as string) + 1);
                userInfos[0].text = PlayerData.singleTon.playerName;
                userInfos[1].text = "等级 " + PlayerData.singleTon.playerLevel;
                userInfos[2].text = "战斗力 " + PlayerData.singleTon.CountBattleRank();
                userInfos[3].text = (transportEnemy[transportEnemyUid[0].ToString()] as Hashtable)["nickname"] as string;
                userInfos[4].text = "等级 " + ((transportEnemy[transportEnemyUid[0].ToString()] as Hashtable)["level"] as string);
                userInfos[5].text = "战斗力 " + ((transportEnemy[transportEnemyUid[0].ToString()] as Hashtable)["all_power"] as string);
                transportAnimGroup.animation.Play();
                break;
            }
        }
        else if (groupIndex == 1)
        {
            switch (pnlIndex)
            {
            case 0:
                // With no raids left, the assault side moves straight on to its panel 1.
                if (surplusAssaultTimes.text.Substring(0, surplusAssaultTimes.text.IndexOf("/")) == "0")
                {
                    RefreshInterface(1, 1);
                }
                break;
            }
        }
    }

    public virtual void SelectGroup(int groupIndex)
    {
        // Tab changes are ignored while the convoy moves ("01"), while a raider is faced ("02"),
        // or when that group is already selected.
        if (!(curInterfaceName == "01") && !(curInterfaceName == "02") && curGroup != groupIndex)
        {
            if (groupIndex == 0)
            {
                RefreshInterface(0, 0);
                PlayerPrefs.SetInt("interface", 0);
                PlayerPrefs.Save();
            }
            else if (groupIndex == 1)
            {
                RefreshInterface(1, 0);
                PlayerPrefs.SetInt("interface", 1);
                PlayerPrefs.Save();
            }
            curGroup = groupIndex;
        }
    }

    /// <summary>
    /// Begins a new run. Stops are drawn from Random.value in [0,1], progress resets to 0, and the
    /// run is marked unfinished. "jinDu" is deleted so a reload re-derives the resume point.
    /// </summary>
    public virtual IEnumerator StartTransport()
    {
        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("escort/transport/", form, resultHash, true));
        if (resultHash.isValid)
        {
            transportEnemy = resultHash.hash["attack_uids"] as Hashtable;
            ((global::System.Collections.CollectionBase)transportEnemyUid).Clear();
            ((global::System.Collections.CollectionBase)meetEnemyTime).Clear();
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(transportEnemy.Keys);
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                if (!(current is string))
                {
                    current = RuntimeServices.Coerce(current, typeof(string));
                }
                string tKey = (string)current;
                transportEnemyUid.Add(tKey);
                UnityRuntimeServices.Update(enumerator, tKey);
                meetEnemyTime.Add(UnityEngine.Random.value);
            }
            meetEnemyTime.Sort();
            surplusTransportTimes.text = "剩余次数 " + (resultHash.hash["surplus_times"] as string);
            RefreshInterface(0, 1);
            tankCanMove = true;
            progressBarPic.fillAmount = (float)0;
            transportIsFinish = false;
            PlayerPrefs.SetInt("isFinish", 0);
            PlayerPrefs.DeleteKey("jinDu");
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Stores the chosen car for Jiebiao and fills avatar slot 2 and info labels 6–8.
    /// </summary>
    public virtual void SelectCar(Hashtable selectCar)
    {
        curCarData = selectCar;
        touxiangPics[2].spriteName = "0" + (int.Parse(curCarData["element"] as string) + 1);
        userInfos[6].text = curCarData["nickname"] as string;
        userInfos[7].text = "战斗力 " + (curCarData["all_power"] as string);
        userInfos[8].text = "袭击获得 " + (curCarData["award_money"] as string);
    }

    /// <summary>
    /// Shows the vehicle info and hides the gray buttons, or does the reverse.
    /// </summary>
    public virtual void JieBiaoXianShi(bool isShow)
    {
        for (i = 0; i < ((global::System.Array)cheLiangInfo).Length; i++)
        {
            cheLiangInfo[i].SetActive(isShow);
        }
        for (i = 0; i < ((global::System.Array)jieBiaoBtnGray).Length; i++)
        {
            jieBiaoBtnGray[i].SetActive(!isShow);
        }
    }

    /// <summary>
    /// Raids the car stored by SelectCar in game mode 31, following the same load path as Battle.
    /// SelectCar must be called first, or curCarData is null.
    /// </summary>
    public virtual IEnumerator Jiebiao()
    {
        GlobalOption.gameMode = 31;
        FriendData myFd = new FriendData();
        myFd.userID = curCarData["uid"] as string;
        GlobalOption.selectedFriend = myFd;
        WWWForm form = new WWWForm();
        form.AddField("fid", myFd.userID);
        NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("friend/equip/", form, resultHash, true));
        if (resultHash.isValid)
        {
            myFd.SetBattleData(resultHash.hash["tanks"] as Hashtable, resultHash.hash["formation"] as string, resultHash.hash);
            StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("MainGame"));
        }
    }
}
