/*
 * One row in the boss invite window: it shows a friend's name and avatar, and can open that
 * friend's unit view.
 */
using UnityEngine;

[System.Serializable]
public class BossInviter : MonoBehaviour
{
    public FriendData myFriend;
    public UISprite avatarSprite;
    public UILabel rankLabel;
    public UILabel nameMesh;
    public UILabel scoreLabel;

    public virtual void Inti(FriendData rd)
    {
        gameObject.SetActive(true);
        myFriend = rd;

        nameMesh.text = myFriend.nickName;
        // The sprite name joins faction and avatar + 1 as text; for example, faction 2 and avatar
        // 0 give "21".
        avatarSprite.spriteName = string.Empty + myFriend.faction + (myFriend.avatar + 1);
    }

    public virtual void LookDetail()
    {
        StartCoroutine( FriendUnitsDisplayer.singleTon.SetDisplay(true, myFriend) );
    }
}
