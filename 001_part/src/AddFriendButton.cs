/*
 * Sends a friend invite for the ID typed in the input field when clicked, skipping empty input,
 * then clears the field.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class AddFriendButton : MonoBehaviour
{
	public UIInput idLabel;

	public virtual void OnClick()
	{
		if (string.IsNullOrEmpty(idLabel.text))
		{
			return;
		}
		base.StartCoroutine(FriendManager.singleTon.SendInvite(idLabel.text));
		idLabel.text = string.Empty;
	}

	public virtual void Main() {}
}
