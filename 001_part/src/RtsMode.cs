/*
 * On click sets GlobalOption.gameMode to 199 and loads the MainGame scene through
 * ApplicationLoader's coroutine.
 */
using UnityEngine;

[System.Serializable]
public class RtsMode : MonoBehaviour {
	
	public void Awake (){
		
	}
	
	public void Start (){
		
		
	}
	
	public void OnClick (){
		
		GlobalOption.gameMode = 199;
		StartCoroutine( ApplicationLoader.singleTon.LoadLevel( "MainGame" ) );
		
	}
}
