/*
 * Runs the same popup web view flow as PopupWebview. Awake registers the callback receiver,
 * Reflesh parses the text, sets the button caption and opens the view between two anchors, and
 * OnClosed closes the view and notifies the PopupManager once. Unlike PopupWebview, it passes the
 * margins as floats to a Show overload with one fewer trailing argument.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[System.Serializable]
public class PopupWebviewDeluxe : MonoBehaviour
{
	public PopupManager manager;
	public UILabel but1Label;
	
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
		
		// Text before the first case-insensitive "<meow>" goes to Show, and the second piece, when
		// present, becomes the button caption.
		tempStrs = Regex.Split(text, "<meow>", RegexOptions.IgnoreCase);
		
		if(tempStrs.Length > 1)
		{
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
		
		yield return null;
		
		
		// Margins are left x, then screen height minus upper-right y for the top, then left x
		// again, then bottom y; a left anchor at x 40 and an upper anchor at y 700 on an 800 px
		// screen give 40 and 100.
		WebViewBinding.Show(tempStrs[0],tempVec20.x,Screen.height - tempVec21.y,tempVec20.x,tempVec20.y ,0);
	}
	
	public virtual void ChangeInfo (string text)
	{
		
	}
}
