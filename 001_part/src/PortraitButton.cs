using System;
using UnityEngine;

[Serializable]
public class PortraitButton : MonoBehaviour
{
    public int myIndex;

    public UISprite myProtait;

    public virtual void OnEnable()
    {
        // Chooses the portrait sprite whose name is the faction number followed by myIndex+1; for
        // example, faction 2 and index 0 give "21". A click sets that index as the avatar.
        myProtait.spriteName = string.Empty + GlobalOption.playerFaction + (myIndex + 1);
    }

    public virtual void OnClick()
    {
        PlayerCreatManager.singleTon.PortaitSelect(myIndex);
    }

    public virtual void Main()
    {
    }
}
