/*
 * Pressing F5 routes the popup result to SetTestId on the GlobalOption singleton's object and
 * opens a one-line input popup.
 */
using UnityEngine;

[System.Serializable]
public class IdSwitcher : MonoBehaviour {
	void Update () {
		if(Input.GetKeyDown(KeyCode.F5)){
			PopupManager.SetCallBack(GlobalOption.singleTon.gameObject, "SetTestId");
			PopupManager.CallOneLineInput("输入测试用ID", "tester01", "OK", "Cancel", 40, false);
		}
	}
}
