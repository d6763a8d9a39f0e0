/*
 * At start registers this object's camera as TurtManager's current scene camera, if both exist.
 */
using UnityEngine;

[System.Serializable]
public class MainCameraReporter : MonoBehaviour {
	public void Start (){
		
		if( camera && TurtManager.singleTon )	TurtManager.singleTon.curSceneCamera = camera;
	}
}
