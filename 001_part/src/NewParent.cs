/*
 * At start reparents this object's transform under newPa.
 */
using UnityEngine;

[System.Serializable]
public class NewParent : MonoBehaviour {
	
	public Transform newPa;
	
	public void Start (){
		transform.parent = newPa;
	}
	
	public void Update (){
		
	}
}
