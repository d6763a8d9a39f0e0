/*
 * Each frame copies the input field's text into a TextMesh, showing the label's text in grey when
 * the input is empty.
 */
using UnityEngine;

[System.Serializable]
public class DynamicFontForNGUIInput : MonoBehaviour
{
    public TextMesh myTM;
    public UIInput myInput;
    public UILabel myLabel;

    public virtual void Update()
    {
        if (!string.IsNullOrEmpty(myInput.text))
            myTM.text = myInput.text;
        else
            myTM.text = "<color=#888888>" + myLabel.text + "</color>";
    }
}
