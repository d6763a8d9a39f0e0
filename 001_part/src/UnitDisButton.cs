/*
 * Button that starts the unit selection manager's PlayerDisUnit coroutine for unit slot myIndex.
 */
using System;
using UnityEngine;
[Serializable]
public class UnitDisButton : MonoBehaviour
{
    public UnitDisButton()
    {
    }
    public int myIndex;
    public virtual void OnClick()
    {
        this.StartCoroutine(UnitSelectManager.singleTon.PlayerDisUnit(this.myIndex));
    }
    public virtual void Main() {}
}
