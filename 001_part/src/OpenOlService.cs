/*
 * Clicking opens the online service screen through the static UI manager singleton.
 */
using UnityEngine;

[System.Serializable]
public class OpenOlService : MonoBehaviour {

	public virtual void OnClick () {
		StaticUIManager.singleTon.OpenOl();
	}
}
