/*
 * When the tween passed to Hide plays in reverse (mAmountPerDelta negative), deactivates the
 * assigned camera's GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class HideCamera : MonoBehaviour
{
    public Camera cameraNeedHide;

    public virtual void Hide(UITweener tweener)
    {
        if (tweener.mAmountPerDelta < 0)
        {
            cameraNeedHide.gameObject.SetActive(false);
        }
    }

    public virtual void Main()
    {
    }
}
