/*
 * Shows one equipped part slot on the assembly screen. Inti first clears the level and info
 * labels. For an empty slot it then shows the empty icon and a fixed placeholder name, and hides
 * the unequip button; otherwise it fills the icon, name, level and up to infoLabels.Length
 * property lines from the part. Update re-runs Inti whenever the bound part is valid and flagged
 * isNewValue, then asks the assembly manager to reset its labels. A click passes this slot's index
 * and the part's build cost to the manager's part-change coroutine.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class EquipingPartDisplayer : MonoBehaviour
{
    public EquipingPartDisplayer()
    {
    }
    [NonSerialized]
    public static int i;
    public int myIndex;
    public EquipInstance myEquip;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel[] infoLabels;
    public AutoSinkFixer namelabelFixer;
    public GameObject unEquipButton;
    public GenricIcon myIcon;
    public GameObject myNullIcon;
    public virtual void Update()
    {
        if (this.myEquip != null && this.myEquip.isValid && this.myEquip.isNewValue) {
            this.Inti(this.myEquip);
            UnityAssemblyManager.singleTon.ResetLabels();
        }
    }
    public virtual void Inti(EquipInstance equip)
    {
        this.myEquip = equip;
        if (this.myEquip != null) 
            this.myEquip.isNewValue = false;
        this.levelLabel.text = string.Empty;
        EquipingPartDisplayer.i = 0;
        for (; EquipingPartDisplayer.i < this.infoLabels.Length; EquipingPartDisplayer.i++)
            this.infoLabels[EquipingPartDisplayer.i].text = string.Empty;
        if (equip == null || !equip.isValid)
        {
            ((Component)this.myIcon).gameObject.SetActive(false);
            this.myNullIcon.SetActive(true);
            this.unEquipButton.SetActive(false);
            this.nameLabel.text = "未装备";
        }
        else
        {
            ((Component)this.myIcon).gameObject.SetActive(true);
            this.myNullIcon.SetActive(false);
            this.myIcon.Inti(equip, false);
            this.unEquipButton.SetActive(true);
            System.Collections.Generic.List<string> list = equip.GetPorpStrListForPopupDisplay();
            EquipingPartDisplayer.i = 0;
            // Property lines beyond the label count are dropped, and labels beyond the list's
            // length stay empty from the clearing loop above.
            for (; EquipingPartDisplayer.i < Mathf.Min(list.Count, this.infoLabels.Length); EquipingPartDisplayer.i++)
                this.infoLabels[EquipingPartDisplayer.i].text = list[EquipingPartDisplayer.i];
            this.nameLabel.text = equip.RefleshNguiColorName(false);
            this.levelLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("_Level"), "  [00ff00]"), equip.myLevel);
            this.namelabelFixer.ReSize();
        }
    }
    public virtual void OnClick()
    {
        // An empty or invalid slot reports a build cost of zero to the part-change coroutine.
        if (this.myEquip != null && this.myEquip.isValid)
            this.StartCoroutine(UnityAssemblyManager.singleTon.PlayerWantToChangPart(this.myIndex, (int)this.myEquip.GetProp("BuildCost")));
        else
            this.StartCoroutine(UnityAssemblyManager.singleTon.PlayerWantToChangPart(this.myIndex, 0));
    }
    public virtual void LookDetail()
    {
        if (this.myEquip != null)
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallEquipDisplayer(this.myEquip, "OK");
        }
    }
    public virtual void Main() {}
}
