/*
 * Back button that starts the assembly manager's PlayerWantToBack coroutine when clicked.
 */
using System;
using UnityEngine;
[Serializable]
public class UnitAssemblyBack : MonoBehaviour
{
    public UnitAssemblyBack()
    {
    }
    public virtual void OnClick()
    {
        this.StartCoroutine(UnityAssemblyManager.singleTon.PlayerWantToBack());
    }
    public virtual void Main() {}
}
