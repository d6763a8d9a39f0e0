/*
 * At start requests a fixed address and logs the response text once the download completes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WWWTest : MonoBehaviour {
	public IEnumerator  Start (){
		WWW www = new WWW( "www.baidu.com" );
		yield return www;
		Debug.Log( www.text );
	}
	
	public void Update (){
	}
}
