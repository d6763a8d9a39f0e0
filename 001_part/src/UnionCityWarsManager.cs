/*
 * Drives a city-war panel whose state comes from the "city/overview/" request. RefreshInterface
 * picks a phase from whichever remaining-time key the response holds. It sets warStatus,
 * surplusTime and isJoined, and shows or hides the buttons for that phase. Update counts
 * surplusTime down each frame, writes it as hh:mm:ss, and refetches once it reaches zero. SignUp
 * and MakeWar read the state from the last refresh to decide whether to act or show a popup.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class UnionCityWarsManager : MonoBehaviour{
    public GameObject btnBG;
    public GameObject[] btnSignUp;
    public GameObject btnMakeWar;
    public UILabel lblKaiQi;
    public UILabel lblShengYu;

    [NonSerialized]
    public static UnionCityWarsManager singleTon;

    private bool isJoined;
    private double surplusTime;
    /// <summary>
    /// 0, 1, 2 or 3, set from the first key found among apl_remain, str_remain, end_remain and
    /// next; Update writes a countdown label only for 0 to 2.
    /// </summary>
    private int warStatus;

    public virtual void Awake() {
        singleTon = this;
    }

    public virtual void Start() {
        StartCoroutine(RefreshInterface ());
    }

    public virtual void Update() {
        // The countdown runs only while positive; at zero nothing more happens until another
        // refresh.
        if (surplusTime > 0) {
            surplusTime -= Time.deltaTime;
            // Clamps to zero and refetches, but the coroutine is not awaited, so this frame still
            // formats 00:00:00 under the old status.
            if (surplusTime <= 0) {
                surplusTime = 0;
                StartCoroutine(RefreshInterface ());
            }
            // The cast truncates, so 59.9 seconds shows as 59.
            int time = (int)surplusTime;
            // Hours are not wrapped, so 3725 gives 01:02:05 and 90000 gives 25:00:00.
            string shengYuTime = (time / 60 / 60).ToString("00") + ":" + (time / 60 % 60).ToString("00") + ":" + (time % 60).ToString("00");
            if (warStatus == 0) {
                lblShengYu.text = LocLang.GetLocString("Dou_CityWars_BMSYSJ") + " " + shengYuTime;
            } else if (warStatus == 1) {
                lblShengYu.text = LocLang.GetLocString("Dou_CityWars_KZSJ") + " " + shengYuTime;
            } else if (warStatus == 2) {
                lblShengYu.text = LocLang.GetLocString("Dou_CityWars_JSSY") + " " + shengYuTime;
            }
        }
    }

    public virtual IEnumerator RefreshInterface() {
        WWWForm form = new WWWForm ();
        NetDataHash resultHash = new NetDataHash ();
        yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("city/overview/", form, resultHash, true));
        if (resultHash.isValid) {
            // bool.Parse throws on a missing or non-boolean value, which ends this coroutine
            // before any phase is applied.
            isJoined = bool.Parse(resultHash.hash ["joined"] as string);
            // Keys are tested in this order; if none is present, the previous phase, countdown and
            // buttons stay as they were.
            if (resultHash.hash.ContainsKey ("apl_remain")) {
                // Uses the first five characters of cwar_time, with '-' turned into ':'.
                lblKaiQi.text = LocLang.GetLocString("Dou_CityWars_MeiRi") + " " + (PlayerUnionData.unionConfigGuild ["cwar_time"] as string).Substring (0, 5).Replace ("-", ":") + " " + LocLang.GetLocString("Dou_CityWars_KaiQi");
                warStatus = 0;
                surplusTime = double.Parse (resultHash.hash ["apl_remain"] as string);
                btnBG.SetActive (true);
                btnSignUp [0].SetActive (true);
                btnSignUp [1].SetActive (false);
                btnMakeWar.SetActive (false);
            } else if (resultHash.hash.ContainsKey ("str_remain")) {
                lblKaiQi.text = LocLang.GetLocString("Dou_CityWars_MeiRi") + " " + (PlayerUnionData.unionConfigGuild ["cwar_time"] as string).Substring (0, 5).Replace ("-", ":") + " " + LocLang.GetLocString("Dou_CityWars_KaiQi");
                warStatus = 1;
                surplusTime = double.Parse (resultHash.hash ["str_remain"] as string);
                // While in this phase, btnSignUp[0] shows for a union that has not joined and
                // btnSignUp[1] shows for one that has.
                btnBG.SetActive (!isJoined);
                btnSignUp [0].SetActive (!isJoined);
                btnSignUp [1].SetActive (isJoined);
                btnMakeWar.SetActive (false);
            } else if (resultHash.hash.ContainsKey ("end_remain")) {
                lblKaiQi.text = LocLang.GetLocString("Dou_CityWars_YKQ");
                warStatus = 2;
                surplusTime = double.Parse (resultHash.hash ["end_remain"] as string);
                // Update overwrites this on the next frame while end_remain is still counting
                // down, because warStatus is 2.
                lblShengYu.text = string.Empty;
                btnBG.SetActive (true);
                btnSignUp [0].SetActive (false);
                btnSignUp [1].SetActive (false);
                btnMakeWar.SetActive (true);
            } else if (resultHash.hash.ContainsKey ("next")) {
                lblKaiQi.text = LocLang.GetLocString("Dou_CityWars_YJS");
                warStatus = 3;
                surplusTime = double.Parse (resultHash.hash ["next"] as string);
                lblShengYu.text = string.Empty;
                btnBG.SetActive (true);
                btnSignUp [0].SetActive (true);
                btnSignUp [1].SetActive (false);
                btnMakeWar.SetActive (false);
            }
        }
    }

    public virtual void CityDetails() {
        // Loads the same level as MakeWar, but with style 1 rather than 2.
        contralMap.style = 1;
        StartCoroutine(ApplicationLoader.singleTon.LoadLevel("UnionCityMap"));
    }

    public virtual IEnumerator SignUp() {
        // Only offices "C" and "VC" pass; this is checked before the phase.
        if (PlayerUnionData.singleTon.playerUnionOffice != "C" && PlayerUnionData.singleTon.playerUnionOffice != "VC") {
            PopupManager.SetCallBack (null, string.Empty);
            PopupManager.CallPopupOneButton (string.Empty, LocLang.GetLocString ("Dou_CityWars_NeedCDR"), "OK");
        } else if (warStatus != 0) {
            PopupManager.SetCallBack (null, string.Empty);
            // Characters 0–4 and 9–13 of cwar_apply give the start and end of the sign-up window.
            PopupManager.CallPopupOneButton (string.Empty, LocLang.GetLocString ("Dou_CityWars_MeiRi") + " " + (PlayerUnionData.unionConfigGuild ["cwar_apply"] as string).Substring (0, 5).Replace ("-", ":") + "-" + (PlayerUnionData.unionConfigGuild ["cwar_apply"] as string).Substring (9, 5).Replace ("-", ":") + " " + LocLang.GetLocString ("Dou_CityWars_BMSJ"), "OK");
        } else {
            WWWForm form = new WWWForm ();
            NetDataHash resultHash = new NetDataHash ();
            yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("city/war/apply/", form, resultHash, true));
            if (resultHash.isValid) {
                // The refresh is not awaited, so the success popup appears before the new state
                // arrives.
                StartCoroutine (RefreshInterface ());
                PopupManager.SetCallBack (null, string.Empty);
                PopupManager.CallPopupOneButton (string.Empty, LocLang.GetLocString ("Dou_CityWars_SignUpOK"), "OK");
            }
        }
    }

    public virtual void MakeWar() {
        // isJoined is whatever the last successful refresh reported.
        if (isJoined) {
            contralMap.style = 2;
            StartCoroutine(ApplicationLoader.singleTon.LoadLevel("UnionCityMap"));
        } else {
            PopupManager.SetCallBack (null, string.Empty);
            PopupManager.CallPopupOneButton (string.Empty, LocLang.GetLocString ("Dou_CityWars_WBM"), "OK");
        }
    }

    public virtual void OnApplicationPause() {
        // Fetches the phase and remaining time again from the server rather than relying on the
        // frame-based countdown.
        StartCoroutine (RefreshInterface ());
    }
}
