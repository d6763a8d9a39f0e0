/*
 * Places a marker over the enemy unit that GameManager holds as the forced attack target. The
 * marker keeps its own height.
 */
using UnityEngine;

[System.Serializable]
public class ForceAttackIcon : MonoBehaviour
{
    [System.NonSerialized]
    public static ForceAttackIcon singleTon;

    public Transform myTF;

    public virtual void Awake()
	{
        singleTon = this;
	}

	public	virtual void LateUpdate ()
    {
        // Follows only while the target exists and is not waiting to explode. Otherwise the marker
        // is parked at x = 999 and keeps its y and z.
        if (GameManager.singleTon.forceEnemyUnit && GameManager.singleTon.forceEnemyUnit.myStat != UnitStat.waitForExplod)
            myTF.position = new Vector3(GameManager.singleTon.forceEnemyUnit.myTF.position.x, myTF.position.y, GameManager.singleTon.forceEnemyUnit.myTF.position.z);
        else
        {
            var Zero = 999;
            var tempVector3 = myTF.position;
            tempVector3.x = Zero;

            myTF.position = tempVector3;
        }
    }
}
