/*
 * Shows GlobalOption.playerVersion in a label once, at Start.
 */
using UnityEngine;

[System.Serializable]
public class GetVersion : MonoBehaviour {

	public UILabel versionLabel;

	public virtual void Start() {
		versionLabel.text = GlobalOption.playerVersion;
	}

	public virtual void Update() {
	}

	public virtual void Main () {
	}

}
