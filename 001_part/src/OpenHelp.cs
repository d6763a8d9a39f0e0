/*
 * Clicking opens the help screen through the static UI manager singleton.
 */
using UnityEngine;

[System.Serializable]
public class OpenHelp : MonoBehaviour {

	public virtual void OnClick () {
		StaticUIManager.singleTon.OpenHelp();
	}
}
