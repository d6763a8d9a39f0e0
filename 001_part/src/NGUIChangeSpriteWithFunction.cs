/*
 * On each enable, switches the sprite to the name listed for the player's faction, when the array
 * has an entry for that index.
 */
using UnityEngine;

[System.Serializable]
public class NGUIChangeSpriteWithFunction : MonoBehaviour
{
    public UISprite mySprite;
    public string[] spriteNames;

    public virtual void OnEnable()
    {
        if (spriteNames.Length > GlobalOption.playerFaction)
            mySprite.spriteName = spriteNames[GlobalOption.playerFaction];
    }
}
