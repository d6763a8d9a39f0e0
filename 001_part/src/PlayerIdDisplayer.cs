/*
 * On enable, shows the player id in upper case after a fixed prefix.
 */
using UnityEngine;

[System.Serializable]
public class PlayerIdDisplayer : MonoBehaviour {
	public UILabel myLabel;

    public  void OnEnable() {
		myLabel.text = "铭牌 " + PlayerData.singleTon.playerId.ToUpper();
	}
}
