/*
 * Drives a native web view shown inside a popup window. Awake registers this GameObject's name as
 * the receiver of native callbacks. Reflesh splits the incoming text into a content part and a
 * button-caption part, turns two anchor transforms into screen margins and opens the view.
 * OnClosed closes the view and reports an empty tap to the PopupManager, and the messageSent flag
 * stops it from doing this more than once per instance.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[System.Serializable]
public class PopupWebview : MonoBehaviour
{
	public PopupManager manager;
	public UILabel but1Label;
	
	/// <summary>
	/// Set by OnClosed; once true, later OnClosed calls return at once, so the manager is told only
	/// once.
	/// </summary>
	public bool messageSent = false;
	public static string CSDefault ="Close{l}关闭";
	
	public Transform myLeftDownAnchor;
	public Transform myUpRightAnchor;
	public Camera myCamera;
	
	public Transform myWindow;
	public GameObject closeButton;
	public UILabel loadingLabel;
	
	public virtual void Awake ()
	{
		WebViewBinding.SetCallback(gameObject.name);
	}
	
	public virtual void OnClosed()
	{
		if(messageSent){return;}
		
		WebViewBinding.Close();
		messageSent = true;
		
		manager.ButtonTap(string.Empty);
	}
	
	public virtual IEnumerator Reflesh(string text)
	{
		string[] tempStrs = null;
		
		// Text is split on the case-insensitive "<meow>" marker, so "page<meow>Retry" gives
		// content "page" and caption "Retry"; with no marker the caption is cleared.
		tempStrs = Regex.Split(text, "<meow>", RegexOptions.IgnoreCase);
		
		if(tempStrs.Length > 1)
		{
			// An empty caption or "OK" is replaced by the localized default built from CSDefault.
			if(tempStrs[1] == string.Empty || tempStrs[1] == "OK")
			{
				but1Label.text = GlobalFormulaForEquipSystem.GetACutFormString(CSDefault,"{l}",GlobalOption.langIndex);
			}
			else
			{
				but1Label.text = tempStrs[1];
			}
		}
		else
		{
			but1Label.text = string.Empty;
		}
		
		
		Vector2 tempVec20 = new Vector2();
		Vector2 tempVec21 = new Vector2();
		
		tempVec20 = myCamera.WorldToScreenPoint(myLeftDownAnchor.position);
		
		tempVec21 = myCamera.WorldToScreenPoint(myUpRightAnchor.position);
		
		int left 	= (int)tempVec20.x;
		int right 	= left;
		// Screen y grows upward from the bottom, so the top margin is the screen height minus the
		// upper-right anchor's y; right reuses left, giving equal side margins.
		int up 		= (int)(Screen.height - tempVec21.y);
		int down 	= (int)tempVec20.y;
		
		// Waits one frame before the view is shown.
		yield return null;
		

		// The last Show argument is 0 when a close button object is assigned and 1 when it is not.
		if(closeButton)
		{
			WebViewBinding.Show(tempStrs[0],left,up,right,down,5,0);
		}
		else
		{
			WebViewBinding.Show(tempStrs[0],left,up,right,down,5,1);
		}
	}
	
	public virtual void CloseWebView()
	{
		WebViewBinding.Close();
	}
	
	public virtual void ChangeInfo (string text)
	{
		
	}
}
