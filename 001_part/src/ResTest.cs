/*
 * At start sets the screen to 480 by 640 pixels, windowed.
 */
using UnityEngine;

[System.Serializable]
public class ResTest : MonoBehaviour {
	public void Start (){
		Screen.SetResolution( 480 , 640 , false , 0 );
	}
	
	public void Update (){
		
	}
}
