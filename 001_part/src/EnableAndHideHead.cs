/*
 * On enable, sets the temporary head state to needEnable; if that hid the head, destroying this
 * object shows it again.
 */
using UnityEngine;

[System.Serializable]
public class EnableAndHideHead : MonoBehaviour {
	public bool needEnable;
	
	public  void OnEnable() {
		StaticUIManager.singleTon.SetHeadTemp(needEnable);
	}
	
	public  void OnDestroy() {
		if(needEnable == false) {
			StaticUIManager.singleTon.SetHeadTemp(true);
		}
	}
}
