/*
 * Drives the new-player screen. A faction carousel turns with rotatePhase, snaps to whole values
 * and shows the faction at that position. Drag callbacks move the carousel and choose the snap
 * direction on release. Choosing a faction swaps to the detail group behind the loading animation.
 * StartGame checks the nickname, posts the registration form and loads "CutScene" when the server
 * data loads. singleTon is set in Awake so PortraitButton can reach this instance, and the static
 * i is the shared loop counter.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

[Serializable]
public class PlayerCreatManager : MonoBehaviour
{
    [NonSerialized]
    public static PlayerCreatManager singleTon;

    [NonSerialized]
    public static string CSNoNickname = "Please input a nickname.{l}请输入昵称。";

    [NonSerialized]
    public static string CSNameIllegal = "Nickname illegal.{l}昵称中包含禁用词汇。";

    [NonSerialized]
    public static string CSNickNameLong = "Nickname is too long, please use a shorter one.{l}昵称过长，请将昵称限制在6个汉字长度以内。";

    [NonSerialized]
    public static string CSInviterInvalid = "Inviter ID invalid.{l}邀请人ID填写有误。";

    [NonSerialized]
    public static string CSNameConflict = "Your nickname has been registered.{l}此昵称已被使用。";

    /// <summary>
    /// Carousel position: each whole unit is one faction, and the value modulo 3 picks the faction
    /// shown. Update moves it toward targetRotatePhase unless a drag is active.
    /// </summary>
    public float rotatePhase;

    public float targetRotatePhase;

    public bool factionDragging;

    /// <summary>
    /// Holds the latest three drag deltas, oldest first; their sum decides which way the carousel
    /// snaps on release.
    /// </summary>
    public float[] lastThreeFrameDrag;

    public int curDisplayFaction;

    public GameObject[] factionInfo;

    public GameObject factionSelectGroup;

    public GameObject detailGroup;

    public UIInput nameInput;

    public UIInput inviterInput;

    public UILabel nameTextMesh;

    public string[] dirtyWords;

    public TextAsset dirtyWordTextAsset;

    /// <summary>
    /// Filled in Awake from the comma-separated dirty-word asset, alongside the dirtyWords array
    /// set on the component.
    /// </summary>
    public string[] dirtyWords2;

    public TextAsset randomName1;

    public TextAsset randomName2;

    public string[] randomName1Strs;

    public string[] randomName2Strs;

    /// <summary>
    /// Shared counter for the loops in Update and StartGame. StartGame's loops never yield
    /// mid-loop, so the two do not interleave.
    /// </summary>
    [NonSerialized]
    public static int i;

    [NonSerialized]
    public static float foo;

    public PlayerCreatManager()
    {
        lastThreeFrameDrag = new float[3];
    }

    /// <summary>
    /// The name lists are split only on "\n", so any "\r" stays on each entry until PickArandomName
    /// strips it. Copying targetRotatePhase into rotatePhase starts the carousel already settled.
    /// </summary>
    public virtual void Awake()
    {
        singleTon = this;
        randomName1Strs = Regex.Split(randomName1.text, "\n", RegexOptions.IgnoreCase);
        randomName2Strs = Regex.Split(randomName2.text, "\n", RegexOptions.IgnoreCase);
        dirtyWords2 = Regex.Split(dirtyWordTextAsset.text, ",", RegexOptions.IgnoreCase);
        StartCoroutine(SelectAFaction(0));
        rotatePhase = targetRotatePhase;
    }

    public virtual void Start()
    {
        // Random.Range with ints excludes the upper bound, giving an avatar from 0 to 7.
        PlayerData.singleTon.playerAvatar = UnityEngine.Random.Range(0, 8);
        PlayerData.singleTon.playerLevel = 0;
        FriendManager.singleTon.helpersCache.Clear();
    }

    public virtual void Update()
    {
        if (!factionDragging)
        {
            // Within 0.003 of the target, the target is wrapped into [0,3) and both values are set
            // to it. For example, -1 becomes 2, which shows the same faction. Otherwise the phase
            // moves toward the target by a 10*deltaTime share each frame.
            if (Mathf.Abs(rotatePhase - targetRotatePhase) < 0.003f)
            {
                targetRotatePhase %= 3;

                if (targetRotatePhase < 0)
                {
                    targetRotatePhase += 3;
                }

                rotatePhase = targetRotatePhase;
            }
            else
            {
                rotatePhase = Mathf.Lerp(rotatePhase, targetRotatePhase, 10 * Time.deltaTime);
            }
        }

        // The phase is rounded after the modulo and then wrapped. For example, 2.6 rounds to 3 and
        // wraps to 0, and -1.6 rounds to -2 and wraps to 1.
        curDisplayFaction = (int)Mathf.Round(rotatePhase % 3);

        if (curDisplayFaction < 0)
        {
            curDisplayFaction += 3;
        }

        if (curDisplayFaction >= 3)
        {
            curDisplayFaction -= 3;
        }

        i = 0;

        for (; i >= 0 && i < factionInfo.Length; i += 1)
        {
            if (i != curDisplayFaction)
            {
                factionInfo[i].SetActive(false);
            }
            else
            {
                // Only a newly activated faction restarts its animation. One that stays displayed
                // keeps playing uninterrupted.
                if (!factionInfo[i].activeSelf)
                {
                    factionInfo[i].SetActive(true);
                    factionInfo[i].animation.Stop();
                    factionInfo[i].animation.Play();
                }
            }
        }
    }

    /// <summary>
    /// The overload with no arguments selects whichever faction the carousel currently shows.
    /// </summary>
    public virtual void SelectAFaction()
    {
        StartCoroutine(SelectAFaction(curDisplayFaction));
    }

    /// <summary>
    /// The groups swap only after the begin-loading animation finishes. The finish animation is
    /// started but not awaited. The avatar is re-rolled from 0 to 7 for the new faction.
    /// </summary>
    public virtual IEnumerator SelectAFaction(int index)
    {
        yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
        PlayerData.singleTon.playerSide = index;
        GlobalOption.playerFaction = index;
        PlayerData.singleTon.playerAvatar = UnityEngine.Random.Range(0, 8);
        factionSelectGroup.SetActive(false);
        detailGroup.SetActive(true);
        StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
    }

    public virtual IEnumerator BackToFactionSelect()
    {
        yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
        factionSelectGroup.SetActive(true);
        detailGroup.SetActive(false);
        StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
    }

    public virtual IEnumerator StartGame()
    {
        string tempNickName = null;
        tempNickName = nameInput.text;

        // The checks run in order: empty name, rendered width, then both word lists. The first
        // failure shows a one-button popup and ends the coroutine without contacting the server.
        if (tempNickName.Length == 0)
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(CSNoNickname, "{l}", GlobalOption.langIndex), "OK");

            yield break;
        }

        // Length is measured from nameTextMesh's rendered relative width, not by character count;
        // 6.2 or more is rejected.
        if (nameTextMesh.relativeSize.x >= 6.2f)
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(CSNickNameLong, "{l}", GlobalOption.langIndex), "OK");

            yield break;
        }

        // Only the lowercased copy is checked for banned words. The form later sends the untouched
        // nameInput.text.
        tempNickName = tempNickName.ToLower();

        i = 0;

        for (; i >= 0 && i < dirtyWords.Length; i += 1)
        {
            if (tempNickName.Contains(dirtyWords[i]))
            {
                PopupManager.SetCallBack(null, string.Empty);
                PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(CSNameIllegal, "{l}", GlobalOption.langIndex), "OK");

                yield break;
            }
        }

        i = 0;

        for (; i >= 0 && i < dirtyWords2.Length; i += 1)
        {
            if (tempNickName.Contains(dirtyWords2[i]))
            {
                PopupManager.SetCallBack(null, string.Empty);
                PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(CSNameIllegal, "{l}", GlobalOption.langIndex), "OK");

                yield break;
            }
        }

        // The popup opened with CallAsshole stays up for the request and is closed by
        // CancelAsshole once it returns, on both error and success.
        PopupManager.SetCallBack(null, string.Empty);
        PopupManager.CallAsshole(string.Empty);
        WWWForm form = new WWWForm();
        // The udid sent is the selected server's key, an underscore and the player udid, so the
        // same device gets a distinct id on each server.
        form.AddField("udid", GlobalOption.selectServer.key + "_" + GlobalOption.playerUdid);
        form.AddField("device", SystemInfo.deviceModel);
        form.AddField("os", SystemInfo.operatingSystem);
        form.AddField("nickname", nameInput.text);
        form.AddField("job", GlobalOption.playerFaction);
        form.AddField("element", PlayerData.singleTon.playerAvatar);
        form.AddField("v", GlobalOption.playerVersion);
        form.AddField("device_id", SystemInfo.deviceUniqueIdentifier);

        if (!string.IsNullOrEmpty(inviterInput.text))
        {
            form.AddField("invite_id", inviterInput.text);
        }

        Hashtable headers = form.headers;
        byte[] rawData = form.data;
        headers["enctype"] = "multipart/form-data";
        WWW w = new WWW(GlobalOption.serviceSecAd + "user/register/", rawData, headers);
        yield return w;
        PopupManager.CancelAsshole();

        // A transport error goes to PlayerData.NetSuck and ends registration.
        if (!string.IsNullOrEmpty(w.error))
        {
            print(w.error);
            PlayerData.singleTon.NetSuck();
            yield break;
        }

        Hashtable hash = JSON.ParseJSON(w.text);

        // A non-empty ERR stops registration through ServerMsg. A non-empty MSG is only shown, and
        // processing continues.
        if (hash.Contains("ERR"))
        {
            string errStr = hash["ERR"] as string;

            if (!string.IsNullOrEmpty(errStr))
            {
                PlayerData.singleTon.ServerMsg(errStr);
                yield break;
            }
        }

        if (hash.Contains("MSG"))
        {
            string msgStr = hash["MSG"] as string;

            if (!string.IsNullOrEmpty(msgStr))
            {
                PlayerData.singleTon.ServerGentleMsg(msgStr);
            }
        }

        // Any rc field ends registration. InvCodeError and NameConflict get their own popups, and
        // other codes end silently.
        if (hash.Contains("rc"))
        {
            if ((hash["rc"] as string).Contains("InvCodeError"))
            {
                PopupManager.SetCallBack(null, string.Empty);
                PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(CSInviterInvalid, "{l}", GlobalOption.langIndex), "OK");

                yield break;
            }

            if ((hash["rc"] as string).Contains("NameConflict"))
            {
                PopupManager.SetCallBack(null, string.Empty);
                PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(CSNameConflict, "{l}", GlobalOption.langIndex), "OK");

                yield break;
            }

            yield break;
        }

        // The cutscene loads only when PlayerData accepts the returned data.
        if (PlayerData.singleTon.LoadDateFromWeb(hash))
        {
            StartCoroutine(ApplicationLoader.singleTon.LoadLevel("CutScene"));
        }
    }

    public virtual void PortaitSelect(int index)
    {
        PlayerData.singleTon.playerAvatar = index;
    }

    public virtual void PickArandomName()
    {
        // Joins one random entry from each list and strips the "\r" left over from the newline
        // split.
        nameInput.text = GlobalFormulaForEquipSystem.RandomPick(randomName1Strs) + GlobalFormulaForEquipSystem.RandomPick(randomName2Strs);
        nameInput.text = nameInput.text.Replace("\r", string.Empty);
    }

    public virtual void OnFunctionDrag(float delta)
    {
        // Dragging the full screen width moves the phase by 2. For example, a 540-pixel drag on a
        // 1080-pixel screen adds 1, which is one faction. The delta is also pushed into the
        // three-slot buffer.
        rotatePhase += delta / Screen.width * 2;
        lastThreeFrameDrag[0] = lastThreeFrameDrag[1];
        lastThreeFrameDrag[1] = lastThreeFrameDrag[2];
        lastThreeFrameDrag[2] = delta;
    }

    public virtual void OnFactionDrag(bool dragging)
    {
        factionDragging = dragging;

        // On release, a positive delta sum snaps up and a negative one snaps down. With a zero
        // sum, a positive fraction rounds up. For example, phase 1.3 with sum +12 snaps to 2 and
        // with sum -5 snaps to 1. The buffer is cleared both when a drag starts and when it ends.
        if (!dragging)
        {
            foo = lastThreeFrameDrag[0] + lastThreeFrameDrag[1] + lastThreeFrameDrag[2];

            if (foo > 0)
            {
                targetRotatePhase = Mathf.Ceil(rotatePhase);
            }
            else if (foo < 0)
            {
                targetRotatePhase = Mathf.Floor(rotatePhase);
            }
            else if (rotatePhase % 1 > 0)
            {
                targetRotatePhase = Mathf.Ceil(rotatePhase);
            }
            else
            {
                targetRotatePhase = Mathf.Floor(rotatePhase);
            }
        }

        lastThreeFrameDrag[0] = 0;
        lastThreeFrameDrag[1] = 0;
        lastThreeFrameDrag[2] = 0;
    }

    public virtual void Main()
    {
    }
}
