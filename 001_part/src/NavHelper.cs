/*
 * After other updates, this snaps the agent's transform to myUnit and shifts it in z by 1.5 agent
 * radii: down for player-side units and up for the others. Once the unit is gone, it destroys its
 * own GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class NavHelper : MonoBehaviour
{
	public UnityEngine.NavMeshAgent myNav;

	public Unit myUnit;

	public Transform myTF;

	public void Start()
	{
		// The agent only plans paths here, because LateUpdate writes the transform itself.
		myNav.updatePosition = false;
		myNav.updateRotation = false;
	}

	public void LateUpdate()
	{
		if ((bool)(UnityEngine.Object)myUnit)
		{
			myTF.position = myUnit.myTF.position;
			if (myUnit.playerSide)
			{
				float z = myTF.position.z - myNav.radius * 1.5f;
				Vector3 position = myTF.position;
				position.z = z;
				myTF.position = position;
			}
			else
			{
				float z2 = myTF.position.z + myNav.radius * 1.5f;
				Vector3 position2 = myTF.position;
				position2.z = z2;
				myTF.position = position2;
			}
		}
		else
			UnityEngine.Object.Destroy(gameObject);
	}

	public void Main()
	{
	}
}
