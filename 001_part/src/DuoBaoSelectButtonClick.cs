/*
 * Tab button for the loot screen. A click switches DuoBaoManager to this button's filter string,
 * and every frame the button highlights itself when that string equals shardStr.
 */
using UnityEngine;

public class DuoBaoSelectButtonClick : MonoBehaviour {
    public string button;
    public UISprite bgSelect;
    public UILabel lable;

    public void OnClick()
    {
        DuoBaoManager.singleTon.SwitchWindow(button);
        DuoBaoManager.shardStr = button;
    }
    void Update()
    {
        if (DuoBaoManager.shardStr == button)
        {
            lable.color = Color.white;
            bgSelect.spriteName = "ItemBox_SideButtonDown";
        }
        else
        {
            lable.color = Color.gray;
            bgSelect.spriteName = "ItemBox_SideButton";
        }
    }
}
