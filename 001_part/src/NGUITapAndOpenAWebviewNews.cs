/*
 * Opens the news page on click: GlobalOption.noticeAd when viewAd is empty, otherwise viewAd
 * appended to GlobalOption.serviceAd. It uses an in-app popup on iOS and Android and the system
 * browser elsewhere.
 */
using System;
using UnityEngine;

[Serializable]
public class NGUITapAndOpenAWebviewNews : MonoBehaviour
{
	public string viewAd;

	public virtual void OnClick()
	{

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			PopupManager.SetCallBack(null, string.Empty);
			if (string.IsNullOrEmpty(viewAd))
				PopupManager.CallWebview(GlobalOption.noticeAd, "OK");
			else
				PopupManager.CallWebview(GlobalOption.serviceAd + viewAd, "OK");
		}
		else
		{
			if (string.IsNullOrEmpty(viewAd))
				Application.OpenURL(GlobalOption.noticeAd);
			else
				Application.OpenURL(GlobalOption.serviceAd + viewAd);
		}
	}
}
