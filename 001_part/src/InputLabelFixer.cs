/*
 * Keeps a label's local position at its Awake value, raising it when the label's relative height
 * drops below 3.9.
 */
using UnityEngine;

[System.Serializable]
public class InputLabelFixer : MonoBehaviour {
	public UILabel myLabel;
	public Transform myLabelTF;
	public Vector3 myLabelPos;

	void Awake () {
		myLabelPos = myLabelTF.localPosition;
	}

	void Update () {
		// Restoring the saved position first makes the offset below apply once per frame instead
		// of adding up.
		myLabelTF.localPosition = myLabelPos;
		if(myLabel.relativeSize.y < 3.9f){
			// For example, a relative height of 2 gives (4 - 2) * 22 = 44 units upward.
			var theValue = myLabelTF.localPosition.y + (  4 - myLabel.relativeSize.y )*22;
			var theTemp = myLabelTF.localPosition;
			theTemp.y = theValue;
			myLabelTF.localPosition = theTemp;
		}
	}
}
