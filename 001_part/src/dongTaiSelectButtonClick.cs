/*
 * A tab button for the news screen: a click asks dongTai.selectButton to show window number button
 * and marks it as selected, and each frame the tab whose number matches the selection is drawn
 * white with the pressed sprite.
 */
using UnityEngine;

[System.Serializable]
public class dongTaiSelectButtonClick : MonoBehaviour {

    public int button = new int();
    public UISprite bgSelect = null;
    public UILabel lable = null;

    public dongTaiSelectButtonClick () {}
    public virtual void OnClick () {
        dongTai.selectButton.WindowShow(button);
        dongTai.selectButton.selectButtonNum = button;
    }
    public virtual void Update () {
        if (dongTai.selectButton.selectButtonNum == button) {
            lable.color = Color.white;
            bgSelect.spriteName = "ItemBox_SideButtonDown";
        } else {
            lable.color = Color.gray;
            bgSelect.spriteName = "ItemBox_SideButton";
        }
    }
    public virtual void Main () {}
}
