/*
 * Test handler that opens a one-button popup, then once a second appends text and updates the
 * popup content until Tap sets change to false.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TestChange : MonoBehaviour
{
	public bool change;
	
	public virtual IEnumerator OnClick ()
	{	
		PopupManager.SetCallBack(gameObject, "Tap");
		PopupManager.CallPopupOneButton("王小明", "傻逼", "傻逼");
		
		string tempStr = "傻逼";
		
		change = true;
		
		// Each pass adds one more repeat of the text before the content is updated.
		while(change)
		{
			tempStr += "傻逼";
			
			yield return new WaitForSeconds(1);
			
			PopupManager.ChangePopupContent(string.Empty, tempStr);
		}
	}
	
	public virtual void Tap (string str)
	{
		change = false;
		
		Debug.Log(str);
	}
}
