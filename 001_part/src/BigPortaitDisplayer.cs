/*
 * Each frame rebuilds the portrait sprite name from the player's faction and one-based avatar
 * number.
 */
using UnityEngine;

[System.Serializable]
public class BigPortaitDisplayer : MonoBehaviour
{
    public UISprite myProtait;

    public virtual void Update()
    {
        myProtait.spriteName = string.Empty + GlobalOption.playerFaction + (PlayerData.singleTon.playerAvatar + 1);
    }
}
