/*
 * Test handler that opens a one-button popup with Tap as its callback, calls CallAsshole, then
 * waits two seconds and calls CancelAsshole.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TestAssHole : MonoBehaviour
{
	public virtual IEnumerator OnClick ()
	{
		PopupManager.CallPopupOneButton("菊花", "现在开始转菊花 2秒钟后自动停止菊花","OK");
		PopupManager.SetCallBack(gameObject, "Tap");
		
		PopupManager.CallAsshole("傻逼小明");
		
		yield return new WaitForSeconds(2);
		
		PopupManager.CancelAsshole();
	}
	
	public virtual void Tap (string str)
	{
		Debug.Log(str);
	}
}
