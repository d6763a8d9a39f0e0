/*
 * Declares references for a purchase-list window: a manager, a sent flag, a button prefab and a
 * table; its only method is empty.
 */
using System;
using UnityEngine;

[Serializable]
public class IapWindow : MonoBehaviour
{
    public PopupManager manager;

    public bool messageSent;

    public IapButton ipaItemPrefab;

    public UITable myTabel;

    [NonSerialized]
    public static int i;

    public virtual void Main()
    {
    }
}
