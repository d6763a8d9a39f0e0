/*
 * Raises the object by moveAmount on local y while the on-screen keyboard is visible and restores
 * its Awake height otherwise; x and z are left as they are.
 */
using System;
using UnityEngine;

[Serializable]
public class MoveForKeyBoard : MonoBehaviour
{
	public Transform myTF;

	public Vector3 myPos;

	public float moveAmount;

	public virtual void Awake()
	{
		myTF = transform;
		myPos = myTF.localPosition;

		// Zero counts as unset, so an inspector value of 0 becomes 400.
		if (moveAmount == 0)
			moveAmount = 400;
	}

	public virtual void Update()
	{
		if (TouchScreenKeyboard.visible)
		{
			float temp = myPos.y + moveAmount;
			Vector3 tempPos = myTF.localPosition;
			tempPos.y = temp;
			myTF.localPosition = tempPos;
		}
		else
		{
			float temp = myPos.y;
			Vector3 tempPos = myTF.localPosition;
			tempPos.y = temp;
			myTF.localPosition = tempPos;
		}
	}
}
