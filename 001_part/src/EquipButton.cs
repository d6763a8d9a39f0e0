/*
 * Runs a one-button popup window. Reflesh fills the title, body and button labels from one string
 * split on "<meow>". It then resizes the window and moves the title and button to fit the body's
 * line count. ButtonTap passes only the first tap to the PopupManager, using the messageSent flag.
 * ChangeTitle and ChangeInfo overwrite single labels without re-running the layout.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

[Serializable]
public class EquipButton : MonoBehaviour
{
    public PopupManager manager;

    public bool messageSent;

    public UILabel titleLabel;

    public UILabel textLabel;

    public UILabel but1Label;

    public Transform windowTF;

    /// <summary>
    /// Once messageSent is true, later taps are ignored, so manager.ButtonTap runs at most once per
    /// instance unless something resets the flag.
    /// </summary>
    public virtual void ButtonTap(string text)
    {
        if (messageSent)
        {
            return;
        }

        messageSent = true;
        manager.ButtonTap(text);
    }

    /// <summary>
    /// The split is case-insensitive, and any missing piece clears its label, so
    /// "Title&lt;meow&gt;Body" leaves the button label empty.
    /// </summary>
    public virtual void Reflesh(string text)
    {
        string[] stringPool = null;
        stringPool = Regex.Split(text, "<meow>", RegexOptions.IgnoreCase);

        if (stringPool.Length > 0)
        {
            titleLabel.text = stringPool[0];
        }
        else
        {
            titleLabel.text = string.Empty;
        }

        if (stringPool.Length > 1)
        {
            textLabel.text = stringPool[1];
        }
        else
        {
            textLabel.text = string.Empty;
        }

        if (stringPool.Length > 2)
        {
            but1Label.text = stringPool[2];
        }
        else
        {
            but1Label.text = string.Empty;
        }

        // The layout treats six body lines as the base. For example, a body of four lines gives
        // missingLines 2: the title moves down 40, the button's parent moves up 40 and the
        // window's y scale shrinks by 80. Each offset is added to the current transform values,
        // not set absolutely.
        float missingLines = textLabel.relativeSize.y;
        missingLines = 6 - missingLines;

        Vector3 titlePosition = titleLabel.transform.localPosition;
        titlePosition.y = titleLabel.transform.localPosition.y - 20 * missingLines;
        titleLabel.transform.localPosition = titlePosition;

        Vector3 buttonPosition = but1Label.transform.parent.localPosition;
        buttonPosition.y = but1Label.transform.parent.localPosition.y + 20 * missingLines;
        but1Label.transform.parent.localPosition = buttonPosition;

        Vector3 windowScale = windowTF.transform.localScale;
        windowScale.y = windowTF.transform.localScale.y - 40 * missingLines;
        windowTF.transform.localScale = windowScale;

        // With no title, the body moves up 30, the button up another 50 and the window shrinks 100
        // more, on top of the line-count adjustment.
        if (string.IsNullOrEmpty(titleLabel.text))
        {
            Vector3 textPosition = textLabel.transform.localPosition;
            textPosition.y = textLabel.transform.localPosition.y + 30;
            textLabel.transform.localPosition = textPosition;

            Vector3 shiftedButtonPosition = but1Label.transform.parent.localPosition;
            shiftedButtonPosition.y = but1Label.transform.parent.localPosition.y + 50;
            but1Label.transform.parent.localPosition = shiftedButtonPosition;

            Vector3 shrunkWindowScale = windowTF.transform.localScale;
            shrunkWindowScale.y = windowTF.transform.localScale.y - 100;
            windowTF.transform.localScale = shrunkWindowScale;
        }
    }

    public virtual void ChangeTitle(string text)
    {
        titleLabel.text = text;
    }

    public virtual void ChangeInfo(string text)
    {
        textLabel.text = text;
    }

    public virtual void Main()
    {
    }
}
