/*
 * Icon for one equipment item. Inti stores the item and loads its background and icon materials. A
 * click then opens the item display popup with an OK button.
 */
using UnityEngine;

[System.Serializable]
public class EquipIcon : MonoBehaviour
{
    public EquipInstance myEquip;
    public UITexture iconBG;
    public UITexture icon;

    public virtual void Inti(EquipInstance equip)
    {
        myEquip = equip;
        iconBG.material = IconManager.GetIconBg(equip, true);
        icon.material = IconManager.GetIcon(equip, true);
    }

    public virtual void OnClick()
    {
        if (myEquip != null)
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallEquipDisplayer(myEquip, "OK");
        }
    }

    public virtual void Main()
    {
    }
}
