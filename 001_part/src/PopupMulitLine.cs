/*
 * Runs the multi-line input popup. Reflesh fills the title, default input, button label and
 * character limit from the manager's info string. Update grows the window and moves its groups to
 * fit the text label's height. SendTap or CloseTap report to PopupManager.ButtonTap once.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable()]
public class PopupMulitLine : MonoBehaviour
{
    public PopupManager manager;
    /// <summary>
    /// Set by the first report; because ButtonTap pops this widget, later taps are ignored.
    /// </summary>
    public bool messageSent;
    public UILabel titleLabel;
    public UILabel textLabel;
    public UILabel but1Label;
    public UIInput myInput;
    public Transform upGroup;
    public Transform downGroup;
    public Transform window;
    public Transform window2;
    public BoxCollider col;
    public float upGroupY;
    public float downGroupY;
    public float windowY;
    public float window2Y;
    public string defaultText;
    public bool confirmOnRight = true;
    public void Update()
    {
        // Each unit of the label's relativeSize.y moves the groups 18 up and down and adds 36 to
        // the heights. For 3 lines, the groups move 54 and the windows grow by 108.
        upGroup.localPosition =
            upGroup.localPosition
            = upGroup.localPosition
              = new Vector3(upGroup.localPosition.x,
                  upGroupY + textLabel.relativeSize.y*18, upGroup.localPosition.z);
        downGroup.localPosition =
            downGroup.localPosition
            = downGroup.localPosition
              = new Vector3(downGroup.localPosition.x,
                  downGroupY - textLabel.relativeSize.y*18, downGroup.localPosition.z);
        window.localScale =
            window.localScale
            = window.localScale
              = new Vector3(window.localScale.x,
                  windowY + textLabel.relativeSize.y*36, window.localScale.z);
        window2.localScale =
            window2.localScale
            = window2.localScale
              = new Vector3(window2.localScale.x,
                  window2Y + textLabel.relativeSize.y*36, window2.localScale.z);
        col.size
            = col.size
              = new Vector3(col.size.x,
                  12 + textLabel.relativeSize.y*36, col.size.z);
    }
    public void SendTap()
    {
        if (messageSent)
            return;
        messageSent = true;
        // An empty input sends the same empty string as CloseTap.
        if (!string.IsNullOrEmpty(myInput.text))
            manager.ButtonTap(myInput.text);
        else
            manager.ButtonTap(string.Empty);
    }
    public void CloseTap()
    {
        if (messageSent)
            return;
        messageSent = true;
        manager.ButtonTap(string.Empty);
    }
    /// <summary>
    /// Fields are title, default input, button label and maximum length. For
    /// "Note&lt;meow&gt;hi&lt;meow&gt;OK&lt;meow&gt;200&lt;meow&gt;" the split gives five parts and
    /// maxChars becomes 200.
    /// </summary>
    public void Reflesh(string text)
    {
        string[] textSplit =
            System.Text.RegularExpressions.Regex.Split(text, "<meow>",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        if (textSplit.Length > 0)
            titleLabel.text = textSplit[0];
        else
            titleLabel.text = string.Empty;
        if (textSplit.Length > 1)
        {
            myInput.text = textSplit[1];
            defaultText = textSplit[1];
        }
        else
        {
            textLabel.text = string.Empty;
            defaultText = string.Empty;
        }
        if (textSplit.Length > 2)
            but1Label.text = textSplit[2];
        else
            but1Label.text = string.Empty;
        if (textSplit.Length > 3)
        {
            // A missing or non-numeric limit falls back to 99 characters.
            try
            {
                myInput.maxChars = int.Parse(textSplit[3]);
            }
            catch (Exception)
            {
                myInput.maxChars = 99;
            }
        }
        else
            myInput.maxChars = 99;
    }
    public void ChangeTitle(string text)
    {
        titleLabel.text = text;
    }
    public void ChangeInfo(string text)
    {
        textLabel.text = text;
    }
}
