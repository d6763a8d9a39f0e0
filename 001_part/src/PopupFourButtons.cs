/*
 * Drives a popup with a title, a body text and four buttons, and relays the chosen button's text
 * to the PopupManager once. Reflesh splits one string into all six texts. It then shifts the
 * title, buttons and window height to fit the body text, with an extra shift when there is no
 * title. ChangeTitle and ChangeInfo replace a text without redoing that layout.
 */
using UnityEngine;
using System.Text.RegularExpressions;

[System.Serializable]
public class PopupFourButtons : MonoBehaviour
{
	public					PopupManager			manager;
	/// <summary>
	/// Set by the first ButtonTap; later taps are dropped.
	/// </summary>
	public					bool					messageSent;
	
	public					UILabel					titleLabel;
	public					UILabel					textLabel;
	public					UILabel					but1Label;
	public					UILabel					but2Label;
	public					UILabel					but3Label;
	public					UILabel					but4Label;
	
	public					Transform				windowTF;
	
	public virtual void ButtonTap (string text) { if (messageSent) return; messageSent = true;this.manager.ButtonTap(text); }
	public virtual void Reflesh(string text)
	{
		string[] tempStrs = null;
		// The parts are, in order, title, body and buttons 1 to 4, split on "<meow>" in any case.
		// Missing parts leave their labels empty: "Title<meow>Body<meow>Yes" fills three labels
		// and clears the last three buttons.
		tempStrs = Regex.Split(text,"<meow>" ,RegexOptions.IgnoreCase);
		if(tempStrs.Length > 0)
			{ titleLabel.text = tempStrs[0]; }
		else
			{ titleLabel.text = string.Empty; }
		if(tempStrs.Length > 1)
			{ textLabel.text = tempStrs[1]; }
		else
			{ textLabel.text = string.Empty; }
		if(tempStrs.Length > 2)
			{ but1Label.text = tempStrs[2]; }
		else
			{ but1Label.text = string.Empty; }
		if(tempStrs.Length > 3)
			{ but2Label.text = tempStrs[3]; }
		else
			{ but2Label.text = string.Empty; }
		if(tempStrs.Length > 4)
			{ but3Label.text = tempStrs[4]; }
		else
			{ but3Label.text = string.Empty; }
		if(tempStrs.Length > 5)
			{ but4Label.text = tempStrs[5]; }
		else
			{ but4Label.text = string.Empty; }
		
		// tempDelta is 4.5 minus the body's relativeSize.y. For 2.5 it is 2, so the title drops
		// 40, each button rises 40 and the window shrinks by 80. A taller text makes tempDelta
		// negative and the window grows.
		var tempDelta = textLabel.relativeSize.y;
		tempDelta = 4.5f - tempDelta;
		var tempPos = titleLabel.transform.localPosition.y - 20 * tempDelta;
		titleLabel.transform.localPosition = new Vector3(titleLabel.transform.localPosition.x, tempPos, titleLabel.transform.localPosition.z);
		tempPos = but1Label.transform.parent.localPosition.y + 20 * tempDelta;
		but1Label.transform.parent.localPosition = new Vector3(but1Label.transform.parent.localPosition.x, tempPos, but1Label.transform.parent.localPosition.z);
		tempPos = but2Label.transform.parent.localPosition.y + 20 * tempDelta;
		but2Label.transform.parent.localPosition = new Vector3(but2Label.transform.parent.localPosition.x, tempPos, but2Label.transform.parent.localPosition.z);
		tempPos = but3Label.transform.parent.localPosition.y + 20 * tempDelta;
		but3Label.transform.parent.localPosition = new Vector3(but3Label.transform.parent.localPosition.x, tempPos, but3Label.transform.parent.localPosition.z);
		tempPos = but4Label.transform.parent.localPosition.y + 20 * tempDelta;
		but4Label.transform.parent.localPosition = new Vector3(but4Label.transform.parent.localPosition.x, tempPos, but4Label.transform.parent.localPosition.z);
		tempPos = windowTF.transform.localScale.y - 40 * tempDelta;
		windowTF.transform.localScale = new Vector3(windowTF.transform.localScale.x, tempPos, windowTF.transform.localScale.z);
		
		
		// With no title, the body rises 30, the buttons rise 50 and the window shrinks by another
		// 100, on top of the shift above.
		if(string.IsNullOrEmpty(titleLabel.text))
			{
			tempPos = textLabel.transform.localPosition.y + 30;
			textLabel.transform.localPosition = new Vector3(textLabel.transform.localPosition.x, tempPos, textLabel.transform.localPosition.z);
			tempPos = but1Label.transform.parent.localPosition.y + 50;
			but1Label.transform.parent.localPosition = new Vector3(but1Label.transform.parent.localPosition.x, tempPos, but1Label.transform.parent.localPosition.z);
			tempPos = but2Label.transform.parent.localPosition.y + 50;
			but2Label.transform.parent.localPosition = new Vector3(but2Label.transform.parent.localPosition.x, tempPos, but2Label.transform.parent.localPosition.z);
			tempPos = but3Label.transform.parent.localPosition.y + 50;
			but3Label.transform.parent.localPosition = new Vector3(but3Label.transform.parent.localPosition.x, tempPos, but3Label.transform.parent.localPosition.z);
			tempPos = but4Label.transform.parent.localPosition.y + 50;
			but4Label.transform.parent.localPosition = new Vector3(but4Label.transform.parent.localPosition.x, tempPos, but4Label.transform.parent.localPosition.z);
			tempPos = windowTF.transform.localScale.y - 100;
			windowTF.transform.localScale = new Vector3(windowTF.transform.localScale.x, tempPos, windowTF.transform.localScale.z);
			}
	}
	/// <summary>
	/// Changes text only; positions set by Reflesh stay as they are.
	/// </summary>
	public virtual void ChangeTitle (string text) { titleLabel.text = text; }
	public virtual void ChangeInfo (string text) { textLabel.text = text; }
	public virtual	void Main() { }
}
