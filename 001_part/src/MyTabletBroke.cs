/*
 * Opens a fixed web page in the system browser as soon as it starts.
 */
using UnityEngine;

[System.Serializable]
public class MyTabletBroke : MonoBehaviour {
	
	public void Start (){
		Application.OpenURL( "http://www.baidu.com" );
	}
	
	public void Update (){
		
	}
}
