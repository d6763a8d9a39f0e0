/*
 * Test handler for the one-line input popup; Tap logs the entered text and treats a null or empty
 * result as cancel.
 */
using UnityEngine;

[System.Serializable]
public class TestInput : MonoBehaviour
{
	public virtual void OnClick ()
	{	
		PopupManager.SetCallBack(gameObject, "Tap");
		PopupManager.CallOneLineInput("输入王小明外号", "傻逼", "取消", "确定", 10, true);
	}
	
	public virtual void Tap (string str)
	{
		if(!string.IsNullOrEmpty(str))
		{
			Debug.Log("小明的外号是 " + str);
		}
		else
		{
			Debug.Log("玩家取消");
		}
	}
}
