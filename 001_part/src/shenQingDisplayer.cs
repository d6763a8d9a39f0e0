/*
 * Unity components for a guild join-request row and a city-select button. shenQingDisplayer fills
 * its labels from a FriendData in Inti and keeps the applicant's user ID. Its accept and refuse
 * coroutines post that ID to the same guild endpoint. A valid accept switches the row to its
 * accepted state and raises a counter shared on dongTai, which later capacity checks add to the
 * member count. citySelect passes its title to the map controller when clicked.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[System.SerializableAttribute()]
public class shenQingDisplayer : MonoBehaviour
{
    public UISprite avatarSprite;
    public UILabel nameAndMesLabel;
    public UILabel level;
    public UILabel power;
    public GameObject button_tongYi;
    public GameObject button_juJue;
    public GameObject button;
    public UILabel yes;
    public UILabel no;
    public UILabel YiTongGuo;
    string playerName1;
    string playerName2;
    string UserID;
    /// <summary>
    /// Must run before either click handler, since it sets UserID. The avatar sprite name is "0"
    /// joined to avatar + 1, so avatar 4 gives "05".
    /// </summary>
    public virtual  void Inti(FriendData dt)
    {
        UserID = (System.String)(dt.userID);
        avatarSprite.spriteName = (string)(RuntimeServices.op_Addition("0", dt.avatar + 1));
        nameAndMesLabel.text = (string)(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ffff00]", dt.nickName), "[-]"), LocLang.GetLocString("yao_shenQingJiaRu")));
        level.text = (string)(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("yao_level"), "\n"), (object)(dt.level)));
        power.text = (string)(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("yao_zdl"), "\n"), (object)(dt.bp)));
        yes.text = (string)(LocLang.GetLocString("yao_tongYi"));
        no.text = (string)(LocLang.GetLocString("yao_juJue"));
        // The button object is shown only when the player's guild office equals "C" or "VC".
        if ((bool)(RuntimeServices.EqualityOperator(PlayerUnionData.singleTon.playerUnionOffice, "C")) || (bool)(RuntimeServices.EqualityOperator(PlayerUnionData.singleTon.playerUnionOffice, "VC")))
        {
            button.SetActive(true);
        }
        else
        {
            button.SetActive(false);
        }
    }

    public virtual  IEnumerator OnClickYes()
    {
        // Members accepted here but not yet in playerUnionMembersCount come from dongTai. With 18
        // members, 2 accepted and a level limit of 20, 18 + 2 >= 20 shows the full popup and sends
        // nothing.
        if (PlayerUnionData.singleTon.playerUnionMembersCount + dongTai.singleTon.myTempAddUnionPlayerMembersCount >= PlayerUnionData.singleTon.unionMemberMax[PlayerUnionData.singleTon.playerUnionLevel])
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("yao_gongHuiShangXian"), LocLang.GetLocString("yao_queDing"));
        }
        else
        {
            WWWForm form = new UnityEngine.WWWForm();
            NetDataHash resultHash = new NetDataHash();
            form.AddField("mber_uid", UserID);
            form.AddField((string)("deal"), (string)("agree"));
            yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData((string)("guild/apply/deal/"), (object)(form), (NetDataHash)(resultHash), (System.Boolean)(true)));
            // SendData fills resultHash. The UI and the shared counter change only when it is
            // valid.
            if (resultHash.isValid)
            {
                this.Agree();
                dongTai.singleTon.myTempAddUnionPlayerMembersCount = dongTai.singleTon.myTempAddUnionPlayerMembersCount + 1;
            }

        }

    }

    /// <summary>
    /// Sends deal=refuse to the same endpoint but ignores the result and leaves the row unchanged.
    /// </summary>
    public virtual  IEnumerator OnClickNo()
    {
        WWWForm form = new UnityEngine.WWWForm();
        NetDataHash resultHash = new NetDataHash();
        form.AddField("mber_uid", UserID);
        form.AddField((string)("deal"), (string)("refuse"));
        yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData((string)("guild/apply/deal/"), (object)(form), (NetDataHash)(resultHash), (System.Boolean)(true)));
    }

    /// <summary>
    /// Disabling the refuse button's collider stops it from taking further clicks after acceptance.
    /// </summary>
    public virtual  void Agree()
    {
        button_tongYi.SetActive(false);
        no.gameObject.SetActive(false);
        YiTongGuo.gameObject.SetActive(true);
        YiTongGuo.text = (string)(LocLang.GetLocString("yao_tongGuo"));
        button_juJue.GetComponent<Collider>().enabled = false;
    }

    public virtual  void Main()
    {
    }
}

[System.SerializableAttribute()]
public class citySelect : MonoBehaviour
{
    public string title;
    /// <summary>
    /// title is set per button, for example in the Inspector.
    /// </summary>
    public virtual  void OnClick()
    {
        contralMap.contralmap.CitySelect(title);
    }

    public virtual  void Main()
    {
    }
}
