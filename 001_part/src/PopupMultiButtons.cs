/*
 * Builds the multi-button popup: one button per "<meow>"-separated label, with the window and
 * close button enlarged to fit. The first tap reports the chosen label, or an empty string for
 * close, to PopupManager.ButtonTap.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable()]
public class PopupMultiButtons : MonoBehaviour
{
    public PopupManager manager;
    /// <summary>
    /// Guards against a second report once the manager has popped this widget.
    /// </summary>
    public bool messageSent;
    public Transform window;
    public Transform window2;
    public Transform closeButton;
    public GameObject buttonPrefab;
    public UILabel buttonPrefabLabel;
    public void ButtonTap(string text)
    {
        if (messageSent)
            return;
        messageSent = true;
        manager.ButtonTap(text);
    }
    public void CloseTap()
    {
        if (messageSent)
            return;
        messageSent = true;
        manager.ButtonTap(string.Empty);
    }
    public void Reflesh(string text)
    {
        string[] textSplit =
            System.Text.RegularExpressions.Regex.Split(text, "<meow>",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        if (textSplit.Length == 0)
            return;
        // Each label after the first adds 70 to both window heights and lifts the close button 35.
        // With 3 labels, that is +140 and +70.
        window.localScale =
            window.localScale
            = window.localScale
              = new Vector3(window.localScale.x,
                  window.localScale.y + (textSplit.Length - 1)*70,
                  window.localScale.z);
        window2.localScale =
            window2.localScale
            = window2.localScale
              = new Vector3(window2.localScale.x,
                  window2.localScale.y + (textSplit.Length - 1)*70,
                  window2.localScale.z);
        closeButton.localPosition =
            closeButton.localPosition
                = closeButton.localPosition
                  = new Vector3(closeButton.localPosition.x,
                      closeButton.localPosition.y + (textSplit.Length - 1)*35,
                      closeButton.localPosition.z);
        for (int i = 0; i < textSplit.Length; i++)
        {
            // Text is set on the template before cloning, so each clone carries its own label.
            buttonPrefabLabel.text = textSplit[i];
            var button = (GameObject) Instantiate(buttonPrefab);
            button.transform.parent = buttonPrefab.transform.parent;
            button.transform.localScale = buttonPrefab.transform.localScale;
            button.transform.localPosition = buttonPrefab.transform.localPosition;
            // midNum = (n-1)/2, which centers the column. For n=3 the offsets are +70, 0 and -70.
            // For n=4, midNum is 1.5 and the offsets are +105, +35, -35 and -105.
            float midNum = textSplit.Length - 1;
            midNum -= midNum/2;
            var newPos = button.transform.localPosition.y - (i - midNum)*70;
            button.transform.localPosition =
                button.transform.localPosition
                = button.transform.localPosition
                  = new Vector3(button.transform.localPosition.x, newPos,
                      button.transform.localPosition.z);
            button.SetActive(true);
        }
    }
}
