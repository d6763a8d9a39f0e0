/*
 * Sends a "ButtonTap" message with its label's text to myMidget when clicked; nothing fails if no
 * receiver exists.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonMessageSender : MonoBehaviour
{
    public GameObject myMidget;

    public UILabel myLabel;

    public virtual void OnClick()
    {
        myMidget.SendMessage("ButtonTap", myLabel.text, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Main()
    {
    }
}
