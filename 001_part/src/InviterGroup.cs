/// <summary>
/// Lets a player with no inviter yet submit an inviter id through Confirm. Start hides the group
/// when an inviter is already stored.
/// </summary>
[System.Serializable]
public class InviterGroup : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static string CSInviterValid = "Complete!{l}提交成功。";
    
    public UIInput input;

    public virtual void Start()
    {
        if (!string.IsNullOrEmpty(PlayerData.singleTon.inviterId))
            gameObject.SetActive(false);
    }

    public new System.Collections.IEnumerator Confirm()
    {
        // Empty input sends nothing and leaves the group open.
        if (!string.IsNullOrEmpty(input.text))
        {
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();
            NetDataHash resultHash = new NetDataHash();
            form.AddField("invite_id", input.text);
            yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("user/set/inviter/", form, resultHash, true));
            // Only a valid reply stores the typed id, hides the group and shows a one-button
            // confirmation; on a failed reply the group stays open for another try.
            if (resultHash.isValid)
            {
                PlayerData.singleTon.inviterId = input.text;
                gameObject.SetActive(false);
                
                PopupManager.SetCallBack(null, string.Empty);
                PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(CSInviterValid, "{l}", GlobalOption.langIndex), "OK");
                yield break;
            }
        }
    }
}
