/*
 * Clicking starts PlayerCreatManager's SelectAFaction coroutine for myIndex, run on this
 * component.
 */
using UnityEngine;

[System.Serializable]
public class FactionSelecter : MonoBehaviour
{
    public int myIndex = 0;

    public virtual void OnClick()
    {
        StartCoroutine(PlayerCreatManager.singleTon.SelectAFaction(myIndex));
    }
}
