/*
 * Shows download progress on the waiting screen and reveals the continue prompt once loading is
 * done. Start waits half a real-time second, then for the web config, then for GachaManager
 * downloads, updating the progress text each frame, before enabling the continue collider. Update
 * pulses the prompt's scale.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class YieldDisplayContinue : MonoBehaviour
{
	public UILabel waitLabel;
	public GameObject myLabel;
	public GameObject connectingLabel;	
	public Vector3 mySize;
	public Collider continueCol;

	[System.NonSerialized]
	public static string CSLoading = "Loading resource {l}正在下载资源 ";

	public virtual IEnumerator Start()
	{
		// Recorded before the first yield, so Update always has a base size.
		mySize = myLabel.transform.localScale;
		yield return StartCoroutine(Timer.singleTon.WaitForRealSeconds(0.5f));//收到消息方法等待0.5秒之后再影响动画
		while(!PlayerData.webConfigReady)
		{
			yield return null;
		}
		//GachaManager.downloadFinish为真也是由web引用提供的，只是完成的比较迟。
		while(!GachaManager.downloadFinish)
		{
			yield return null;
			waitLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLoading) + GlobalFormulaForEquipSystem.TwoFloatToRate(GachaManager.curDownload, GachaManager.totalDownloads, 0);
			//这个方法要保证net下载完成后，提示中的数字可以显示到最终
		}
		myLabel.SetActive(true);
		connectingLabel.SetActive(false);
		continueCol.enabled = true;
	}

	public virtual void Update()
	{
		// Scale swings between 0.9 and 1.1 times the recorded size, one cycle about every 2.1
		// seconds.
		myLabel.transform.localScale = mySize * (1+ 0.1f * Mathf.Sin(Time.time * 3));
	}
}
