/*
 * Shows the notice web view once per run, on iPhone or Android, to players of level 5 or above.
 */
using UnityEngine;

[System.Serializable]
public class NewsDisplayer : MonoBehaviour {

	[System.NonSerialized]
	public static bool displayed;

	public virtual void Start() {
		if(!displayed)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				// The flag is set before the level check, so a lower-level player won't see it
				// later in the same run.
				displayed = true;
				if(PlayerData.singleTon.playerLevel >= 5)
				{
					PopupManager.SetCallBack(null, string.Empty);
					PopupManager.CallWebview(GlobalOption.noticeAd, "OK");
				}
			}
		}
	}

	public virtual void Update () {
	}

	public virtual void Main () {
	}

}
