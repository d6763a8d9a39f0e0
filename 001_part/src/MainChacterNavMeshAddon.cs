/*
 * Each frame this places the agent's transform 3 units down z from mainUnit, or from
 * playerBirthPos when there is no unit; if neither exists it stays where it is.
 */
using System;
using UnityEngine;

[Serializable]
public class MainChacterNavMeshAddon : MonoBehaviour
{
	[NonSerialized]
	public static MainChacterNavMeshAddon singleTon;

	public Unit mainUnit;

	public Transform playerBirthPos;

	public UnityEngine.NavMeshAgent myNav;

	public Transform myTF;

	public void Awake()
	{
		singleTon = this;
		// A low value ranks high in avoidance, so agents with higher values steer around this one.
		myNav.avoidancePriority = 1;
		myNav.updatePosition = false;
		myNav.updateRotation = false;
	}

	public void Update()
	{
		if ((bool)(UnityEngine.Object)mainUnit)
			myTF.position = mainUnit.myTF.position + new Vector3((float)(0), (float)(0), -3f);
		else if ((bool)(UnityEngine.Object)playerBirthPos)
			myTF.position = playerBirthPos.position + new Vector3((float)(0), (float)(0), -3f);
	}

	public void Main()
	{
	}
}
