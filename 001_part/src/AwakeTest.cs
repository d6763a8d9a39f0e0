/*
 * Logs a fixed message to the console once, when Awake runs.
 */
using UnityEngine;

[System.Serializable]
public class AwakeTest : MonoBehaviour {
	
	public void Awake (){
		Debug.Log("代码被执行了");	
	}
}
