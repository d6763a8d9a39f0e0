/*
 * Starts the popup system and loads two addon scenes on top of the opening scene. After two
 * frames, it waits waitTime seconds and then loads the Start scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OpeningManager : MonoBehaviour {

	public float waitTime;
	
	IEnumerator Start () {
		PopupManager.Inti();
		// Additive loading keeps the current scene while adding the addon scenes.
		Application.LoadLevelAdditive("Addon_Dou");
		Application.LoadLevelAdditive("Addon_Yao");
		yield return null;
		yield return null;
		StartCoroutine(AnimationFinish());
	}

	public virtual IEnumerator AnimationFinish () {
		// An absent key reads as 0, so on first run the value is set to 5 and saved at once.
		if(PlayerPrefs.GetInt("WebviewCrush",0) <= 0){
			PlayerPrefs.SetInt("WebviewCrush",5);
			PlayerPrefs.Save();
		}
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevel("Start");
	}
	
	void OnDestroy () {
	}
}
