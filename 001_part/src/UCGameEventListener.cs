/*
 * Connects the UC platform SDK to the game. Awake initialises UCGameBinding and registers this
 * object's name for callbacks. The login handler verifies the session with the master server to
 * set the player udid, and the other handlers pass on logout, payment and exit results. Update and
 * OnLevelWasLoaded hide and reshow the SDK float button depending on the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UCGameEventListener : MonoBehaviour {
	
	private const int UCCpId = 0;
	private const int UCGameId = 0;
	
	public bool isDebug;
	public static bool dashabiButtonDisplaying = true;
	
	void Awake()
	{
		UCGameBinding.Init(UCCpId, UCGameId, 0, 4, true, true, false);
        UCGameBinding.SetCallback(gameObject.name);
		DontDestroyOnLoad(gameObject);
	}
	
	IEnumerator LoginSucceeded(string sessionId) {
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("tokenKey", sessionId);
		// On a valid reply with state code "1", the udid becomes "UC_" plus the returned
		// accountId; any other outcome sets udidFail.
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData(GlobalOption.masterServerAd + "platform/uc/login_check/", form, resultHash, true));
		if (resultHash.isValid)
		{
			if ((resultHash.hash["state"] as Hashtable)["code"] as string == "1")
				GlobalOption.playerUdid = "UC_" + (resultHash.hash["data"] as Hashtable)["accountId"] as string;
			else
				GlobalOption.udidFail = true;
		}
		else
			GlobalOption.udidFail = true;
		if (isDebug)
			Debug.Log("==> UC - LoginSucceeded");
	}
	
	void LoginFailed() {
		GlobalOption.udidFail = true;
		if (isDebug)
			Debug.Log("==> UC - LoginFailed");
	}
	
	void LogOutSucceeded() {
		PlayerData.singleTon.Logout();
		if (isDebug)
			Debug.Log("==> UC - LogOutSucceeded");
	}
	
	void PaySucceeded(string tradeId) {
		StartCoroutine(IapManager.singleTon.PurchaseComplete());
		if (isDebug)
			Debug.Log("==> UC - PaySucceeded - tradeId : " + tradeId);
	}
	
	void ExitResult(string result) {
		if (isDebug)
			Debug.Log("==> UC - ExitResult - result : " + result);
		// Only the result "0" quits the application.
		if (result == "0")
			Application.Quit();
	}
	
	void OnLevelWasLoaded()
	{
		// Each scene load reshows a hidden float button once PlayerData exists. Update then hides
		// it again in the Start and MainGame scenes or while TurtManager.displaying is set.
		if (!dashabiButtonDisplaying && PlayerData.singleTon)
		{
			UCGameBinding.ShowFloatButton();
			dashabiButtonDisplaying = true;
		}
	}
	
	void Update()
	{
		if (dashabiButtonDisplaying)
			if (Application.loadedLevelName == "Start" || Application.loadedLevelName == "MainGame" || TurtManager.displaying)
			{
				UCGameBinding.HideFloatButton();
				dashabiButtonDisplaying = false;
			}
	}
}
