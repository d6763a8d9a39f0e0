/*
 * Boots the game from the start scene and then sends the player on to the right scene. Start marks
 * totalLoaded after one frame, and JumpToStart reads that flag. ContinueLoading loads either a
 * scene recorded in jumpToLevel, character creation for a new user, or the menu.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class GameStart : MonoBehaviour {

	[System.NonSerialized]
	public static int jumpToLevel = -1;

	[System.NonSerialized]
	public static bool totalLoaded = false;

	[System.NonSerialized]
	public static GameStart singleTon;

	public virtual void Awake() {
		singleTon = this;
	}

	public virtual IEnumerator Start() {
		// A value of -1 asks the platform to use its default frame rate.
		Application.targetFrameRate = -1;
		yield return null;
		totalLoaded = true;
	}
	
	public virtual void ContinueLoading() {
		System.GC.Collect();
		if(jumpToLevel == -1)
		{
			string name = PlayerData.singleTon.playerName;
			if(PlayerData.singleTon.newUser)
			{
				PlayerData.singleTon.playerLevel = 0;
				PlayerData.singleTon.playerName = string.Empty;
				TurtManager.singleTon.ResetTurt();
				StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PlayerCreat"));
			}
			else
			{
				StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Menu"));
			}
		}
		else
		{
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel(jumpToLevel));
		}
		// This uses Unity's object-to-bool check, so it is skipped when no ServerSelectManager
		// exists or it has been destroyed.
		if(ServerSelectManager.singleTon)
		{
			ServerSelectManager.singleTon.SeverSelectedAndGameStart();
		}
	}

	public virtual void Main () {
	}

}
