/*
 * At start prints the lowercase strings "true" and "false".
 */
using UnityEngine;

[System.Serializable]
public class printTrue : MonoBehaviour {
	public void Start (){
		print( true.ToString().ToLower() );
		print( false.ToString().ToLower() );
	}
	
	public void Update (){
	}
}
