/*
 * Shows text with a fade-in. PushText replaces the text and drops alpha to 0. Update then raises
 * alpha until it reaches 1. EndText jumps straight to full alpha, and refleshing stays true only
 * while the fade runs.
 */
using System;
using UnityEngine;

[Serializable]
public class TurtTextSlowDisplay : MonoBehaviour
{
	public bool refleshing;
	public UILabel myLabel;
	public int curDisplayLength;
	public Renderer myGirl;
	public UISprite myBoard;
	public float myAlpha;
	private int i;
	private bool tempBol;
	
	public TurtTextSlowDisplay () {}
	
	public virtual void Update ()
	{
		if (myAlpha < 1f)
		{
			// Alpha grows five times the frame time, capped at 0.05 s a frame, so a fade takes at
			// least 0.2 s.
			myAlpha += Mathf.Min(0.05f,Timer.deltaRealTime) * 5f;
			if (myAlpha >= 1f)
			{
				myAlpha = 1f;
				refleshing = false;
			}
			else
			{
				refleshing = true;
			}
			SetLabelAlpha(myAlpha);
		}
	}
	
	public virtual void PushText (string newText)
	{
		// Both PushText and EndText do nothing while this UICamera flag is set.
		if (!UICamera.noFuckingControl)
		{
			// Text between 【 and 】 is wrapped in label color tags so it shows yellow.
			newText = ((newText.Replace("【", "[ffff00]【")) as string);
			newText = ((newText.Replace("】", "】[-]")) as string);
			if (!(string.Empty == newText))
			{
				myGirl.enabled = true;
				myBoard.enabled = true;
			}
			else
			{
				myGirl.enabled = false;
				myBoard.enabled = false;
			}
			// Pushing the text already shown does not restart the fade.
			if (!(newText == myLabel.text))
			{
				refleshing = true;
				myAlpha = 0f;
				SetLabelAlpha(0f);
				myLabel.text = newText;
			}
		}
	}
	
	public virtual void EndText ()
	{
		if (!UICamera.noFuckingControl)
		{
			refleshing = false;
			myAlpha = 1f;
			SetLabelAlpha(1f);
		}
	}
	
	private void SetLabelAlpha (float alpha)
	{
		Color labelColor = myLabel.color;
		labelColor.a = alpha;
		myLabel.color = labelColor;
	}
}
