/*
 * Logs when this object's renderer becomes visible to a camera and when no camera sees it any
 * more.
 */
using UnityEngine;

[System.Serializable]
public class VisibleTest : MonoBehaviour {
	public void OnBecameVisible (){
		Debug.Log( "Visible" );	
	}
	
	public void  OnBecameInvisible (){
		Debug.Log( "Not Visible" );
	}
}
