/*
 * Scrolls the renderer's material texture sideways each frame by offsetSpeed times Time.deltaTime,
 * which is offsetSpeed units per second.
 */
using UnityEngine;
using System;

[Serializable]public class TextureOffset : MonoBehaviour 
{
	public float offsetSpeed;
	public Material myMat;
	
	public virtual void Start () 
	{
		myMat = renderer.material;
	}
	
	public virtual void Update () 
	{
		Vector2 offset = myMat.mainTextureOffset;			
		offset.x = myMat.mainTextureOffset.x + offsetSpeed * Time.deltaTime;
		myMat.mainTextureOffset = offset;
	}
}
