/*
 * A three-button dialog. Reflesh fills the title, body and three button captions from a
 * "<meow>"-separated string, then rearranges the layout to fit. ButtonTap forwards the tapped
 * caption to the manager at most once, since messageSent is never cleared in this class. All
 * layout changes add offsets to the current positions and scale rather than setting absolute
 * values. Each Reflesh call therefore shifts them again, so the prefab must start from its
 * authored layout.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

[System.Serializable]
public class PopupThreeButtons : MonoBehaviour
{
	public PopupManager manager;
	public bool messageSent;
	public UILabel titleLabel;
	public UILabel textLabel;
	public UILabel but1Label;
	public UILabel but2Label;
	public UILabel but3Label;
	public Transform windowTF;
		
	public void ButtonTap( string text ){
		if (messageSent)
			return;
		
		messageSent = true;
		// The manager receives the caption text itself, so callers tell buttons apart by their
		// captions.
		manager.ButtonTap( text );
	}
	
	public void Reflesh( string text ){
		string[]		splitted;
		
		// IgnoreCase makes "<MEOW>" split too. Segments beyond the fifth are ignored, and missing
		// ones leave their labels empty.
		splitted = Regex.Split( text, "<meow>", RegexOptions.IgnoreCase);
		if ( splitted.Length > 0 ){
			titleLabel.text = splitted[0];
		} else
			titleLabel.text = string.Empty;
		if ( splitted.Length > 1 ){
			textLabel.text = splitted[1];
		} else
			textLabel.text = string.Empty;
		if ( splitted.Length > 2 ){
			but1Label.text = splitted[2];
		} else
			but1Label.text = string.Empty;
		if ( splitted.Length > 3 ){
			but2Label.text = splitted[3];
		} else
			but2Label.text = string.Empty;
		if ( splitted.Length > 4 ){
			but3Label.text = splitted[4];
		} else
			but3Label.text = string.Empty;
		
		float yDiff;
		// yDiff is how far the body label's relative height falls short of 4.5. For example, 2.5
		// gives yDiff 2: the title moves down 40, each button moves up 40 and the window scale
		// shrinks by 80. A taller body gives a negative yDiff, which moves everything the other
		// way and enlarges the window.
		yDiff = textLabel.relativeSize.y;
		yDiff = 4.5f - yDiff;
		titleLabel.transform.localPosition = new Vector3(titleLabel.transform.localPosition.x, titleLabel.transform.localPosition.y - yDiff*20, titleLabel.transform.localPosition.z );
		but1Label.transform.parent.localPosition = new Vector3( but1Label.transform.parent.localPosition.x, but1Label.transform.parent.localPosition.y + yDiff*20, but1Label.transform.parent.localPosition.z );
		but2Label.transform.parent.localPosition = new Vector3( but2Label.transform.parent.localPosition.x, but2Label.transform.parent.localPosition.y + yDiff*20, but2Label.transform.parent.localPosition.z );
		but3Label.transform.parent.localPosition = new Vector3( but3Label.transform.parent.localPosition.x, but3Label.transform.parent.localPosition.y + yDiff*20, but3Label.transform.parent.localPosition.z );
		windowTF.transform.localScale = new Vector3( windowTF.transform.localScale.x, windowTF.transform.localScale.y - 40*yDiff, windowTF.transform.localScale.z );
		
		// This check reads the text just assigned from the first segment. With no title, the body
		// rises 30, the buttons rise 50 and the window shrinks by 100 to close the gap.
		if ( string.IsNullOrEmpty( titleLabel.text ) ){
			textLabel.transform.localPosition = new Vector3( textLabel.transform.localPosition.x, textLabel.transform.localPosition.y + 30, textLabel.transform.localPosition.z );
			but1Label.transform.parent.localPosition = new Vector3( but1Label.transform.parent.localPosition.x, but1Label.transform.parent.localPosition.y + 50, but1Label.transform.parent.localPosition.z );
			but2Label.transform.parent.localPosition = new Vector3( but2Label.transform.parent.localPosition.x, but2Label.transform.parent.localPosition.y + 50, but2Label.transform.parent.localPosition.z );
			but3Label.transform.parent.localPosition = new Vector3( but3Label.transform.parent.localPosition.x, but3Label.transform.parent.localPosition.y + 50, but3Label.transform.parent.localPosition.z );
			windowTF.transform.localScale = new Vector3( windowTF.transform.localScale.x, windowTF.transform.localScale.y - 100, windowTF.transform.localScale.z );
		}
		// An empty first caption hides that button's parent object and compacts the rest. The
		// title and body move down 35, the other two buttons move up 35, and the window shrinks by
		// 70. These offsets add to the shifts already applied above.
		if ( string.IsNullOrEmpty( but1Label.text ) ){
			but1Label.transform.parent.gameObject.SetActive( false );
			
			titleLabel.transform.localPosition = new Vector3( titleLabel.transform.localPosition.x, titleLabel.transform.localPosition.y - 35, titleLabel.transform.localPosition.z );
			textLabel.transform.localPosition = new Vector3( textLabel.transform.localPosition.x, textLabel.transform.localPosition.y - 35, textLabel.transform.localPosition.z );
			but2Label.transform.parent.localPosition = new Vector3( but2Label.transform.parent.localPosition.x, but2Label.transform.parent.localPosition.y + 35, but2Label.transform.parent.localPosition.z );
			but3Label.transform.parent.localPosition = new Vector3( but3Label.transform.parent.localPosition.x, but3Label.transform.parent.localPosition.y + 35, but3Label.transform.parent.localPosition.z );
			windowTF.transform.localScale = new Vector3( windowTF.transform.localScale.x, windowTF.transform.localScale.y - 70, windowTF.transform.localScale.z );
		}
	}
	
	public void ChangeTitle( string text ){
		titleLabel.text = text;
	}
	
	public void ChangeInfo( string text ){
		textLabel.text = text;
	}
}
