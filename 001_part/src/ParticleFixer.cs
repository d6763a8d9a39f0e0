/*
 * Each frame, sets the assigned particle system's playback speed to the inverse of Time.timeScale,
 * which offsets the global time scale.
 */
using System;
using UnityEngine;

[Serializable]
public class ParticleFixer : MonoBehaviour
{
    public ParticleSystem myPat;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        myPat.playbackSpeed = 1.0f / Time.timeScale;
    }

    public virtual void Main()
    {
    }
}
