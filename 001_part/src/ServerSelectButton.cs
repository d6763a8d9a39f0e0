/*
 * Stands for one server in the selection list. Clicking it passes its ServerData to
 * ServerSelectManager.
 */
using UnityEngine;

[System.Serializable]
public class ServerSelectButton : MonoBehaviour {

	public ServerData myData;
	public UILabel myLabel;
	public UISprite mySilogan;

	public virtual void Inti(ServerData data) {
		myData = data;
		myLabel.text = myData.displayingName;
		// The badge is turned on only for a positive silogan value, so 2 shows the sprite
		// "ServerSilogan2". With 0, the sprite's active state is left unchanged.
		if(mySilogan && myData.silogan > 0)
		{
			mySilogan.gameObject.SetActive(true);
			mySilogan.spriteName = "ServerSilogan" + myData.silogan;
		}
	}

	public virtual void OnClick() {
		ServerSelectManager.singleTon.SelectSeverData(myData);
	}

	public virtual void Main () {
	}

}
