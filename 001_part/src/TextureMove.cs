/*
 * Moves this object around its starting world position by the accelerometer display offsets from
 * AccManager, scaled by myMaxMoveX and myMaxMoveY. The texture is enabled one frame after Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TextureMove : MonoBehaviour
{
	public Transform myTF;
	public Vector3 myTFStandardPos;
	public float myMaxMoveX;
	public float myMaxMoveY;
	public UITexture myTexture;

	public virtual void Awake()
	{
		myTF = this.transform;
		myTFStandardPos = myTF.position;
	}

	public virtual IEnumerator Start ()
	{
		yield return null;
		if(myTexture)
		{
			myTexture.enabled = true;
		}
	}

	public virtual void Update()
	{
		if(AccManager.singleTon)
		{
			// With displayOffsetX 0.5 and myMaxMoveX 0.2, x is the rest x plus 0.1; z is never
			// changed.
			float tempF = myTFStandardPos.x + AccManager.singleTon.displayOffsetX * myMaxMoveX;
			Vector3 modifyPos = myTF.position;
			modifyPos.x = tempF;
			myTF.position = modifyPos;
			
			tempF = myTFStandardPos.y + AccManager.singleTon.displayOffsetY * myMaxMoveY;
			modifyPos = myTF.position;
			modifyPos.y = tempF;
			myTF.position = modifyPos;
		}


	}
}
