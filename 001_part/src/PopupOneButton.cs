/*
 * Fills and sizes a one-button popup. Reflesh splits a "<meow>"-delimited string into title, body
 * and button text, then moves the labels and rescales the window to fit the body's line count and
 * whether a title exists. ButtonTap passes the tapped text to the manager at most once while
 * messageSent stays true.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;

[Serializable()]
public class PopupOneButton : MonoBehaviour
{
	public PopupManager manager;
	/// <summary>
	/// Set on the first tap; every later tap is ignored while it stays true.
	/// </summary>
	public bool messageSent = false;
	
	public UILabel titleLabel;
	public UILabel textLabel;
	public UILabel but1Label;
	public Transform windowTF;

	[NonSerialized]
	public static String CSDefault = "OK{l}确定";
	
	public virtual void ButtonTap(String text){
		if(messageSent == true) return;
		messageSent = true;
		manager.ButtonTap(text);
	}
	
	public virtual void Reflesh(String text){
		
		// "Title<meow>Body" yields two parts, so the button falls back to the CSDefault text.
		String[] lines  = Regex.Split(text, "<meow>", RegexOptions.IgnoreCase);
		
		if(lines.Length > 0){
			titleLabel.text	= lines[0];
		}
		else{
			titleLabel.text	= String.Empty;
		}
		if(lines.Length > 1){
			textLabel.text	= lines[1];
		}
		else{
			textLabel.text	= String.Empty;
		}
		if(lines.Length > 2){
			// An empty third part and a literal "OK" both get the language-cut default text.
			if(lines[2] == String.Empty || lines[2] == "OK")but1Label.text	= GlobalFormulaForEquipSystem.GetACutFormString(CSDefault, "{l}", GlobalOption.langIndex);
			else but1Label.text = lines[2];
		}
		else{
			but1Label.text	= GlobalFormulaForEquipSystem.GetACutFormString(CSDefault, "{l}", GlobalOption.langIndex);
		}
		
		
		//按text行数调整窗口高度
		float labelSizeY = textLabel.relativeSize.y;
		// Offsets are measured against a six-line body: a 4-line body gives 2, so the title drops
		// 40, the button rises 40 and the window shrinks 80.
		labelSizeY = 6.0f - labelSizeY;
	    titleLabel.transform.localPosition = new Vector3 (titleLabel.transform.localPosition.x, titleLabel.transform.localPosition.y - 20 * labelSizeY, titleLabel.transform.localPosition.z);
	  	but1Label.transform.parent.localPosition = new Vector3 (but1Label.transform.parent.localPosition.x, but1Label.transform.parent.localPosition.y + 20 * labelSizeY, but1Label.transform.parent.localPosition.z);
		windowTF.transform.localScale = new Vector3 (windowTF.transform.localScale.x, windowTF.transform.localScale.y - 40 * labelSizeY, windowTF.transform.localScale.z);
		
		//如果没有标题，缩窗口		
		if(String.IsNullOrEmpty(titleLabel.text)){
			// With no title, the body moves up 30, the button up 50, and the window shrinks a
			// further 100.
			textLabel.transform.localPosition = new Vector3 (textLabel.transform.localPosition.x, textLabel.transform.localPosition.y+30, textLabel.transform.localPosition.z);
			but1Label.transform.parent.localPosition = new Vector3 (but1Label.transform.parent.localPosition.x, but1Label.transform.parent.localPosition.y+50, but1Label.transform.parent.localPosition.z);
			windowTF.transform.localScale = new Vector3 (windowTF.transform.localScale.x, windowTF.transform.localScale.y-100, windowTF.transform.localScale.z);
		}
	}

	public virtual void ChangeTitle(String text){
		titleLabel.text = text;
	}	
	public virtual void ChangeInfo(String text){
		textLabel.text = text;
	}
}
