/*
 * After each frame's updates, this copies followTarget's rotation and its position plus
 * followOffset, and destroys its own GameObject once the target is gone.
 */
using System;
using UnityEngine;

[Serializable]
public class Shadow : MonoBehaviour
{
	public Transform myTF;

	public Transform followTarget;

	public Vector3 followOffset;

	public void LateUpdate()
	{
		if ((bool)(UnityEngine.Object)followTarget)
		{
			myTF.position = followTarget.position + followOffset;
			myTF.rotation = followTarget.rotation;
		}
		else
			UnityEngine.Object.Destroy(gameObject);
	}

	public void Main()
	{
	}
}
