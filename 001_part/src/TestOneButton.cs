/*
 * Test handler that calls CallPopupOneButton five times in a row with short, medium and long
 * bodies, all reporting to Tap.
 */
using UnityEngine;

[System.Serializable]
public class TestOneButton : MonoBehaviour
{
	public virtual void OnClick ()
	{	
		PopupManager.SetCallBack(gameObject, "Tap");
		PopupManager.CallPopupOneButton("傻逼小明", "傻逼小明傻逼小明", "傻逼");
		PopupManager.CallPopupOneButton("傻逼小明", "傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明", "傻逼");
		PopupManager.CallPopupOneButton("傻逼小明", "傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明", "傻逼");
		
		// These last two calls pass an empty title, one with a short body and one with a long
		// body.
		PopupManager.CallPopupOneButton("", "傻逼小明", "傻逼");
		PopupManager.CallPopupOneButton("", "傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明傻逼小明", "傻逼");
	}
	
	public virtual void Tap (string str)
	{
		Debug.Log(str);
	}
}
