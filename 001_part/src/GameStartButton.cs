/*
 * Runs the start action on click or when Return is pressed: it logs in if there is no user id,
 * warns if no server is chosen, and otherwise starts PlayerData loading.
 */
using UnityEngine;

[System.Serializable]
public class GameStartButton : MonoBehaviour {

	public virtual void OnClick() {
		if(string.IsNullOrEmpty(GlobalOption.playerUdid))
		{
			UCGameBinding.Login();
		}
		else
		{
			if(ServerSelectManager.singleTon.curServerData == null || string.IsNullOrEmpty(ServerSelectManager.singleTon.curServerData.key))
			{
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton("", LocLang.GetLocString("StartGame_NoServer"), "OK");
			}
			else
			{
				// The coroutine runs on this button's behaviour, so destroying the button stops
				// it.
				StartCoroutine(PlayerData.singleTon.ContinueLoading());
			}
		}
	}

	public virtual void Update() {
		if(Input.GetKeyDown(KeyCode.Return))
		{
			OnClick();
		}
	}

	public virtual void Main () {
	}

}
