/*
 * Deactivates its own GameObject when the tween passed to Hide plays in reverse.
 */
using System;
using UnityEngine;

[Serializable]
public class NGUIHideThisGroup : MonoBehaviour
{
    public virtual void Hide(UITweener tweener)
    {
        if (tweener.mAmountPerDelta < 0)
        {
            gameObject.SetActive(false);
        }
    }

    public virtual void Main()
    {
    }
}
