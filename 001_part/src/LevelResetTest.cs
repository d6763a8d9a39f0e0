/*
 * On click, imports a fixed progress string into LevelManager, then reloads the current scene to
 * rebuild its displays.
 */
using UnityEngine;

[System.Serializable]
public class LevelResetTest : MonoBehaviour {

	public void OnClick()
	{
		LevelManager.singleTon.ImportLevelProgress("0{lv}0{lv}0");
		
		StartCoroutine(ApplicationLoader.singleTon.LoadLevel(Application.loadedLevel));
	}
}
