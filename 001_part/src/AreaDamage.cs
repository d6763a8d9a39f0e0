/*
 * Creates a brief spherical trigger that damages opposing units. Inti sets the side, damage and
 * radius, waits two physics steps so OnTriggerEnter can run for overlapping units, and then
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class AreaDamage : MonoBehaviour
{
	public Transform myTF;

    public bool isPlayer;
    public float myDamage;
	
	public SphereCollider myCollider;
	public int myIndex;
	[System.NonSerialized] public static int globalIndex=0;
	
	public IEnumerator Inti(bool _isPlayer,float damage, float radius)
	{
		// The index comes from a shared counter that wraps after passing 10000. At 10000 this area
		// keeps index 10000 and the next one gets 0. UnderAreaAttack receives it with each hit.
		myIndex=globalIndex;
		globalIndex++;
		if(globalIndex>10000) globalIndex=0;
		
		isPlayer=_isPlayer;
		myDamage=damage;
		
		myCollider.radius=radius;
		
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		Destroy(gameObject);
	}
	
	[System.NonSerialized] public static Unit tempUnit;
	public void OnTriggerEnter(Collider other)
	{
		if(!other.attachedRigidbody) return;
		tempUnit=other.attachedRigidbody.GetComponent(typeof(Unit)) as Unit;
		
		if(!tempUnit) return;
		if(tempUnit.playerSide==isPlayer) return;
		
		tempUnit.UnderAreaAttack(myIndex, myDamage, null, myTF.position, myCollider.radius, true, -1, null);
	}
}
