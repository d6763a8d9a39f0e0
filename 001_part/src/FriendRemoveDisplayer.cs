/*
 * Shows one friend's details on a removal panel and sends its two button clicks to
 * FriendUIManager. Inti copies the FriendData into the labels and avatar and keeps it in myFd, so
 * it must run before either click handler.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class FriendRemoveDisplayer : MonoBehaviour
{
    public FriendData myFd = null;

    public UISprite avatarSprite = null;

    public UILabel nameLabel = null;

    public UILabel infoLabel1 = null;

    public UILabel infoLabel2 = null;

    public UILabel infoLabel3 = null;

    public UILabel lastLogicLabel = null;

    [NonSerialized]
    public static string CSLevel = "Lv{l}等级";

    [NonSerialized]
    public static string CSPvpLevel = "PvP Lv{l}军阶";

    [NonSerialized]
    public static string CSBattleRank = "Support{l}支援力";

    public virtual void Start()
    {
    }

    public virtual void Inti(FriendData fd)
    {
        myFd = fd;
        nameLabel.text = fd.nickName;
        // Each info label reads the looked-up template, a line break, then the friend's number.
        infoLabel1.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(GlobalFormulaForEquipSystem.GetACutFormString(CSLevel, "{l}", GlobalOption.langIndex), "\n"), (object)fd.level);
        infoLabel2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(GlobalFormulaForEquipSystem.GetACutFormString(CSPvpLevel, "{l}", GlobalOption.langIndex), "\n"), (object)fd.pvpLevel);
        infoLabel3.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(GlobalFormulaForEquipSystem.GetACutFormString(CSBattleRank, "{l}", GlobalOption.langIndex), "\n"), (object)fd.supportBp);
        lastLogicLabel.text = fd.GetLastLoginTime();
        // Sprite name is "0" followed by avatar plus one, so avatar 2 selects "03".
        avatarSprite.spriteName = RuntimeServices.op_Addition("0", (object)(fd.avatar + 1));
    }

    public virtual void OnClickBut1()
    {
        FriendUIManager.singleTon.InstaSpyFriend(myFd);
    }

    public virtual void OnClickBut2()
    {
        // Passes whichever friend the last Inti call stored.
        FriendUIManager.singleTon.InstaremoveFriend(myFd);
    }

    public virtual void Main()
    {
    }
}
