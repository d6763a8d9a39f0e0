/// <summary>
/// Every frame, shows the pending inviter count followed by a caption cut from CSInviter using the
/// current language index.
/// </summary>
[System.Serializable]
public class InviterDisplayer : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static string CSInviter = " commander(s) want to join your ally.{l} 位玩家想要加你为好友。";
    
    public UILabel myTextMesh;

    public virtual void Update()
    {
        myTextMesh.text = string.Empty + FriendManager.singleTon.inviterList.Count + GlobalFormulaForEquipSystem.GetACutFormString(CSInviter, "{l}", GlobalOption.langIndex);
    }
}
