/*
 * Shows a long message with one button in a popup. Reflesh is a coroutine that splits
 * "text<meow>button" and keeps the text transparent for ten frames after setting it.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

[System.Serializable]
public class PopupLongText : MonoBehaviour
{
	public					PopupManager			manager;
	public					bool					messageSent;
	
	public					UILabel					textLabel;
	
	public					UILabel					but1Label;
	
	
	public static	string 							CSDefault = "OK{l}确定";
	
	
	public virtual void ButtonTap (string text)  { if (messageSent) return; messageSent = true; this.manager.ButtonTap(text); }
	public virtual IEnumerator Reflesh(string text)
	{
		string[] tempStrs = null;
		tempStrs = Regex.Split(text,"<meow>" ,RegexOptions.IgnoreCase);
		
		// Empty or "OK" button text gives the default label. With no separator, the button text is
		// empty.
		if(tempStrs.Length > 1)
			{
			if(tempStrs[1] == string.Empty || tempStrs[1] == "OK")
				but1Label.text = GlobalFormulaForEquipSystem.GetACutFormString(CSDefault, "{l}", GlobalOption.langIndex);
			else
				but1Label.text = tempStrs[1];
				}
		else
			{ but1Label.text = string.Empty; }
		
		
		yield return null;
		
		// The label's own color is saved and restored after the ten-frame wait, so full
		// transparency lasts only for that wait.
		var tempColor = new Color();
		tempColor = textLabel.color;
		textLabel.color = new Color(0, 0, 0, 0);
		
		if(tempStrs.Length > 0)
			{ textLabel.text = tempStrs[0]; }
		else
			{ textLabel.text = string.Empty; }
		
		
		for(var i=0; i<10; i++)
			{
			yield return null;
			}
		
		textLabel.color = tempColor;
	}
	public virtual void ChangeInfo (string text) { textLabel.text = text; }
	public virtual	void Main() { }
}
