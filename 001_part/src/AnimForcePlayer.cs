/*
 * Stops the named animation's own playback and advances its time each frame by Timer.deltaRealTime
 * instead.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AnimForcePlayer : MonoBehaviour
{

    public string animName;
    public bool loop;
    public float foo;
    void Start()
    {
        animation[animName].speed = 0;
    }
    void Update()
    {
        animation[animName].time = animation[animName].time + Timer.deltaRealTime;
    }
}
