/*
 * Shows the selected server's name each frame, or a localized prompt while none is selected. A
 * click opens the server selector.
 */
using UnityEngine;

[System.Serializable]
public class ServerButton : MonoBehaviour {

	public UILabel myLabel;

	public virtual void Update() {
		if(ServerSelectManager.singleTon.curServerData == null)
		{
			myLabel.text = LocLang.GetLocString("StartGame_InputServer");
		}
		else
		{
			myLabel.text = ServerSelectManager.singleTon.curServerData.displayingName;
		}
	}

	public virtual void OnClick() {
		ServerSelectManager.singleTon.DisplayServerSelect();
	}

	public virtual void Main () {
	}

}
