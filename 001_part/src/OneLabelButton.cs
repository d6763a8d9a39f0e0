using UnityEngine;

/// <summary>
/// One tab of a LabelButtons row: the selected tab's label is white, the others grey.
/// </summary>
[System.Serializable]
public class OneLabelButton : MonoBehaviour {
	public UILabel myLabel;

	public virtual void Select(bool selected) {
		myLabel.color = selected ? Color.white : Color.gray;
	}
}
