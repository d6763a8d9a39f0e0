/*
 * Plays the "Popup" animation by hand with real time. Awake sets its speed to 0 so Unity does not
 * advance it. Update adds the real elapsed time, capped at 0.05 s per frame, and samples it, so
 * the popup animates even when Time.timeScale is zero.
 */
using System;
using UnityEngine;

[Serializable]
public class PopupAnimationDisplayer : MonoBehaviour
{
    public float realDeltaTime;

    public double lastRealTime;

    public virtual void Awake()
    {
        animation["Popup"].speed = 0;
        animation["Popup"].time = 0;
        lastRealTime = Time.realtimeSinceStartup;
    }

    public virtual void Update()
    {
        realDeltaTime = (float)(Time.realtimeSinceStartup - lastRealTime);
        lastRealTime = Time.realtimeSinceStartup;

        if (realDeltaTime > 0.05f)
        {
            realDeltaTime = 0.05f;
        }

        animation["Popup"].time = animation["Popup"].time + realDeltaTime;
        animation.Sample();
    }

    public virtual void Main()
    {
    }
}
