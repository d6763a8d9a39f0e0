/*
 * Shows the player's user id, or a localized prompt while there is none, refreshed every frame. A
 * click opens the user center.
 */
using UnityEngine;

[System.Serializable]
public class IdButton : MonoBehaviour {

	public UILabel myLabel;

	public virtual void Awake() {
	}

	public virtual void Start() {
	}

	public virtual void Update() {
		if(string.IsNullOrEmpty(GlobalOption.playerUdid))
		{
			myLabel.text = LocLang.GetLocString("StartGame_InputId");
		}
		else
		{
			myLabel.text = GlobalOption.playerUdid;
		}
	}

	public virtual void OnClick() {
		UCGameBinding.EnterUserCenter();
	}

	public virtual void Main () {
	}

}
