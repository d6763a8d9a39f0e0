/*
 * Calls SwitchToLocal on the GlobalOption singleton two frames after start if forceSwitch is set,
 * and again whenever F6 is pressed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LocalSwitcher : MonoBehaviour {
	public bool forceSwitch;
	
	IEnumerator Start () {
		// Two frames pass before the forced switch is made.
		yield return null;
		yield return null;
		if(forceSwitch){
			// The flag is cleared so the forced switch runs only once.
			forceSwitch = false;
			GlobalOption.singleTon.SwitchToLocal();
		}
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.F6)){
			forceSwitch = false;
			GlobalOption.singleTon.SwitchToLocal();
		}
	}
}
