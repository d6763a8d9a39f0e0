/*
 * Sets this transform's local position and scale from arrays indexed by the player's faction. Each
 * is applied only when its array has an entry for that index. It then removes itself after Start.
 */
using UnityEngine;

[System.Serializable]
public class NGUIChangePosAndSizeWithFunction1 : MonoBehaviour
{
    public Vector3[] myPos;
    public Vector3[] mySize;

    public virtual void Start()
    {
        if (myPos.Length > GlobalOption.playerFaction)
            transform.localPosition = myPos[GlobalOption.playerFaction];

        if (mySize.Length > GlobalOption.playerFaction)
            transform.localScale = mySize[GlobalOption.playerFaction];

        Destroy(this);
    }
}
