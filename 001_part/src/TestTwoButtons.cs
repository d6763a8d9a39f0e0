/*
 * Test handler that opens three two-button popups in a row, with a short body, a long body, and a
 * long body with an empty title, and logs each reply in Tap.
 */
using UnityEngine;

[System.Serializable]
public class TestTwoButtons : MonoBehaviour
{
	public virtual void OnClick ()
	{	
		PopupManager.SetCallBack(gameObject, "Tap");
		PopupManager.CallPopupTwoButtons("谁傻逼？", "傻逼 傻逼 ", "王小明" , "张伟");
		PopupManager.CallPopupTwoButtons("谁傻逼？", "傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 ", "王小明" , "张伟");
		PopupManager.CallPopupTwoButtons("" , "傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼", "王小明" , "张伟");
	}
	
	public virtual void Tap (string str)
	{
		Debug.Log(str);
	}
}
