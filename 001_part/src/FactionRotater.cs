/*
 * Freezes the FactionRotate clip, then scrubs it each frame from the manager's rotatePhase, offset
 * by this item's index.
 */
using UnityEngine;

[System.Serializable]
public class FactionRotater : MonoBehaviour
{
    public float myIndex = 0;

    public virtual void Start()
    {
        animation["FactionRotate"].speed = 0f;
    }
    public virtual void Update()
    {
        // A phase difference of 3 spans one full clip length, so a difference of 1.5 puts the clip
        // at half its length.
        animation["FactionRotate"].time = (PlayerCreatManager.singleTon.rotatePhase - myIndex) / 3f * animation["FactionRotate"].length;
    }
}
