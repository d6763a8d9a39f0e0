/*
 * Keeps this GameObject's camera enabled only while StrengthenManager.needCloseCamera is false.
 */
using UnityEngine;

[System.Serializable]
public class CloseCameraForStrengthenManager : MonoBehaviour {
	public Camera myCam;
	
	public  void Awake() {
		myCam = camera;
	}
	
	public  void Start() {
		
	}

	
	public  void Update() {
		// Assigns only when the state is wrong, so enabled is not rewritten every frame.
		if(myCam.enabled == StrengthenManager.needCloseCamera) {
			myCam.enabled = !StrengthenManager.needCloseCamera;
		}
	}
}
