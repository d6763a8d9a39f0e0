/*
 * Keeps a marker 5 units above a friendly unit. It destroys itself when that unit is gone.
 */
using UnityEngine;

[System.Serializable]
public class FriendUnitIcon : MonoBehaviour
{
    [System.NonSerialized]
    public static FriendUnitIcon singleTon;

    public Transform myTF;

    public Unit myUnit;

    public virtual void Awake()
    {
        singleTon = this;
    }

	public	virtual void LateUpdate ()
    {
        // Unity's bool check on myUnit is false once the unit object is destroyed, so the marker
        // goes with it.
        if (myUnit) myTF.position = myUnit.myTF.position + new Vector3(0, 5, 0);
        else Destroy(gameObject);
    }

    /// <summary>
    /// Sets the unit to follow; until it is set, LateUpdate destroys the marker.
    /// </summary>
    public virtual void ComeToDaddy(Unit daddy)
    {
        myUnit = daddy;
    }

    public virtual void FuckOff()
    {
        Destroy(gameObject);
    }
}
