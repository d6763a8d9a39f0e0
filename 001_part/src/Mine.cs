/*
 * A mine that explodes when a unit of another side enters its trigger: it spawns an effect,
 * damages that unit once and removes itself.
 */
using UnityEngine;

public class Mine : MonoBehaviour
{
	public Transform myTF;
	
	public float myRadius = 0.5f;
	public float myDamage;
	public int playerSide;
	
	public bool exploded=false;
	
	public void Inti(int side, float damage)
	{
		playerSide=side;
		myDamage=damage;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		Unit collideUnit=null;
		if(other.attachedRigidbody) collideUnit=other.attachedRigidbody.GetComponent(typeof(Unit)) as Unit;
		
		if(collideUnit)
		{
			// Side 1 spares player units and side 0 spares enemy units; any other value triggers
			// on both.
			if((collideUnit.playerSide && playerSide!=1) || (!collideUnit.playerSide && playerSide!=0))
			Explo(collideUnit);
		}
	}
	
	public void Explo(Unit collideUnit)
	{
		// The flag stops a second trigger before the destroy takes effect from damaging again.
		if(exploded) return;
		exploded=true;
		
		GameManager.singleTon.CallExplo(8, myTF.position+Vector3.up*5, 3);
		collideUnit.UnderAttack(myDamage, null, myTF.position, 1, false, -1, null);
		Destroy(gameObject);
	}
}
