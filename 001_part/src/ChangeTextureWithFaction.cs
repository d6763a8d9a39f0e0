/*
 * Picks this UITexture's texture by the player's faction index; if the array has no entry for that
 * index, the texture is left as it was.
 */
using UnityEngine;

[System.Serializable]
public class ChangeTextureWithFaction : MonoBehaviour
{
    public UITexture myUI;
    public Texture[] myTextures;

    public virtual void Start()
    {
        if (myTextures.Length > GlobalOption.playerFaction)
            myUI.material.mainTexture = myTextures[GlobalOption.playerFaction];
    }
}
