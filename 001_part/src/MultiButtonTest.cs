/*
 * On click opens a popup with several buttons and logs the string the popup passes back to
 * CallBack.
 */
using UnityEngine;

[System.Serializable]
public class MultiButtonTest : MonoBehaviour {
	
	public void OnClick (){
		
		PopupManager.SetCallBack( gameObject , "CallBack" );
		PopupManager.CallPopupMultiButtons("hehe<meow>sadsd<meow>sadad<meow>dadsas");
	}
	
	public void  CallBack ( string  str  ){
		Debug.Log( str );	
	}
}
