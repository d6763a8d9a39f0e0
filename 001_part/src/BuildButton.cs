/*
 * Forwards a click to GameControler as a build request for the slot set in buildIndex.
 */
using UnityEngine;

[System.Serializable]
public class BuildButton : MonoBehaviour
{
    public int buildIndex;

    public void OnClick()
    {
        GameControler.singleTon.PlayerTapBuildButton(buildIndex);
    }
}
