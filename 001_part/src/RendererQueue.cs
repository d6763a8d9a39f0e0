/*
 * At start sets the render queue of the attached particle system's material to queue.
 */
using UnityEngine;

[System.Serializable]
public class RendererQueue : MonoBehaviour {
	
	public int queue = 0;
	
	public void Start (){
		particleSystem.renderer.material.renderQueue = queue;		
	}
	
	public void Update (){
		
	}
}
