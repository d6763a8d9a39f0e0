/*
 * Test handler that shows testText in a long-text popup and logs the string passed back to Tap.
 */
using UnityEngine;

[System.Serializable]
public class TestLong : MonoBehaviour
{
	public string testText;
	
	public virtual void OnClick ()
	{	
		PopupManager.SetCallBack(gameObject, "Tap");
		PopupManager.CallLongText(testText, "傻逼小明");
	}
	
	public virtual void Tap (string str)
	{
		Debug.Log(str);
	}
}
