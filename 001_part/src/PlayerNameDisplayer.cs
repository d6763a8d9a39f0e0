/*
 * On enable, shows the player's name; a later rename shows only after the label is enabled again.
 */
using UnityEngine;

[System.Serializable]
public class PlayerNameDisplayer : MonoBehaviour {
	public UILabel myLabel;
	
    public  void OnEnable() {
		myLabel.text = PlayerData.singleTon.playerName;
	}
}
