/*
 * A side tab button: a click shows the window for its number on daTing.dating and records that
 * number as selected, and every frame it recolors itself by comparing the selection with its own
 * number.
 */
using UnityEngine;

[System.Serializable]
public class daTingSelectButtonClick : MonoBehaviour {

    public int button = new int();
    public UISprite bgSelect = null;
    public UILabel lable = null;

    public daTingSelectButtonClick () {}
    public virtual void OnClick () {
        daTing.dating.WindowShow(button);
        daTing.dating.selectButtonNum = button;
    }
    public virtual void Update () {
        if (daTing.dating.selectButtonNum == button) {
            lable.color = Color.white;
            bgSelect.spriteName = "ItemBox_SideButtonDown";
        } else {
            lable.color = Color.gray;
            bgSelect.spriteName = "ItemBox_SideButton";
        }
    }
    public virtual void Main () {}
}
