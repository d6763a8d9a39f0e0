/*
 * Button that starts the assembly manager's unequip coroutine for the part slot at myIndex.
 */
using System;
using UnityEngine;
[Serializable]
public class UnequipPart : MonoBehaviour
{
    public UnequipPart()
    {
    }
    public int myIndex;
    public virtual void OnClick()
    {
        this.StartCoroutine(UnityAssemblyManager.singleTon.UnEquipPart(this.myIndex));
    }
    public virtual void Main() {}
}
