/*
 * Opens a page on click: in an in-app popup on iOS and Android, and in the system browser
 * elsewhere.
 */
using System;
using UnityEngine;

[Serializable]
public class NGUITapAndOpenAWebview : MonoBehaviour
{
	public string address;
	public bool needServerad;
	public virtual void OnClick()
	{
		string finalAd = null;
		if (needServerad)
			finalAd = GlobalOption.serviceAd + address;
		else
			finalAd = address;

		// The {token} and {version} placeholders are filled from the player's token and
		// GlobalOption.playerVersion. When needServerad is set, address is a path appended to
		// GlobalOption.serviceAd.
		finalAd = finalAd.Replace("{token}", PlayerData.singleTon.playerToken).Replace("{token}", PlayerData.singleTon.playerToken).Replace("{version}", GlobalOption.playerVersion);
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallWebview(finalAd, "OK");
		}
		else
			Application.OpenURL(finalAd);
	}
}
