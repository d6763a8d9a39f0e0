/*
 * A one-line text-entry popup. Reflesh unpacks a "<meow>"-separated string into a title, the
 * editable text, two button captions, an input length limit and which side confirms. ButtonTap
 * then reports once to the manager: the confirm button sends the label text, or defaultText when
 * the label is empty, and the other button sends an empty string.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

[System.Serializable]
public class PopupOneLine : MonoBehaviour
{
	public PopupManager manager;
	public bool messageSent;
	public UILabel titleLabel;
	public UILabel textLabel;
	public UILabel but1Label;
	public UILabel but2Label;
	public UIInput myInput;
	public string defaultText;
	public bool confirmOnRight = true;
		
	public void ButtonTap( string text ){
		if (messageSent)
			return;
		
		messageSent = true;

		// The confirm button is found by comparing the tapped caption with but2Label
		// (confirmOnRight) or but1Label. If both buttons have the same caption, both count as
		// confirm.
		if ( (confirmOnRight && text == but2Label.text) ||
			(!confirmOnRight && text == but1Label.text) ) {
			if ( !string.IsNullOrEmpty( textLabel.text ) )
				manager.ButtonTap( textLabel.text );
			else
				manager.ButtonTap( defaultText );
		} else
			manager.ButtonTap( string.Empty );
	}
	
	public void Reflesh( string text ){
		string[]		splitted;
		
		splitted = Regex.Split( text, "<meow>", RegexOptions.IgnoreCase);
		if ( splitted.Length > 0 ){
			titleLabel.text = splitted[0];
		} else
			titleLabel.text = string.Empty;
		if ( splitted.Length > 1 ){
			textLabel.text = splitted[1];
			// defaultText copies the initial text, so an emptied field still returns that value.
			// With no second segment it becomes "Default".
			defaultText = splitted[1];
		} else{
			textLabel.text = string.Empty;
			defaultText = "Default";
		}
		if ( splitted.Length > 2 ){
			but1Label.text = splitted[2];
		} else
			but1Label.text = string.Empty;
		if ( splitted.Length > 3 ){
			but2Label.text = splitted[3];
		} else
			but2Label.text = string.Empty;
		if ( splitted.Length > 4 ){
			try{
				// A fifth segment that is not a number falls back to 99, the same limit used when
				// the segment is absent.
				myInput.maxChars = int.Parse( splitted[4] );
			}catch( Exception ){
				myInput.maxChars = 99;
			}
		} else
			myInput.maxChars = 99;
		
		if ( splitted.Length > 5 ){
			// Only the exact lowercase "true" keeps confirm on the right. "True" or any other
			// value moves it to the left button.
			if ( splitted[5] == "true" )
				confirmOnRight = true;
			else
				confirmOnRight = false;
		} else
			confirmOnRight = true;
	}
	
	public void ChangeTitle( string text ){
		titleLabel.text = text;
	}
	
	public void ChangeInfo( string text ){
		textLabel.text = text;
	}
}
