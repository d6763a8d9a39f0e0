/*
 * Shows a candidate part with texture icons and three fixed info labels. Inti gives both textures
 * fresh soft-clip materials and uses the null textures for an empty or invalid part. Otherwise it
 * swaps in the part's own materials and fills the name, level, IP cost and one stat. OnClick
 * compares the cost stored in myIP with the manager's ipLeft, then either starts ChangePart or
 * shows the shortage popup; LookDetail and OpResult both lead back to OnClick.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class SelectablePartDisplayer : MonoBehaviour
{
    public SelectablePartDisplayer()
    {
    }
    [NonSerialized]
    public static string CSLevel = "Level{l}等级";
    [NonSerialized]
    public static string CSIPCost = "IP{l}统率";
    [NonSerialized]
    public static string CSSelect = "Select{l}选择";
    [NonSerialized]
    public static string CSCancel = "Cancel{l}取消";
    [NonSerialized]
    public static string CSNoIp = "Insufficient Industry Points.{l}统率力不足";
    [NonSerialized]
    public static string CSFirePower = "DPS{l}秒伤";
    [NonSerialized]
    public static string CSHP = "HP{l}耐久";
    public Transform myTF;
    public EquipInstance myEquip;
    public int myIP;
    public UITexture iconBG;
    public UITexture icon;
    public Texture iconBGNull;
    public Texture iconNull;
    public UILabel nameLabel;
    public UILabel infoLabel1;
    public UILabel infoLabel2;
    public UILabel infoLabel3;
    public UISprite partSetTag;
    public TurtPosReporter myTurtReporter;
    public virtual void Inti(EquipInstance equip)
    {
        this.myEquip = equip;
        // New materials are created on every call, so the empty-slot textures below are set on
        // materials owned by this displayer.
        this.iconBG.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
        this.icon.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
        // For an empty or invalid part only the textures change; the name label, info labels and
        // myIP keep whatever the previous call set.
        if (equip == null || !equip.isValid)
        {
            this.iconBG.material.mainTexture = this.iconBGNull;
            this.icon.material.mainTexture = this.iconNull;
        }
        else
        {
            this.iconBG.material = this.myEquip.GetIconBgMatClip();
            this.icon.material = this.myEquip.GetMatClip();
            // The colour prefix and the closing [-] tag wrap the part's name in NGUI colour
            // markup.
            this.nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
            this.nameLabel.text = RuntimeServices.op_Addition(this.nameLabel.text, RuntimeServices.op_Addition(equip.RefleshName(), "[-]"));
            this.infoLabel1.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(GlobalFormulaForEquipSystem.GetACutFormString(SelectablePartDisplayer.CSLevel), "\n"), equip.myLevel);
            this.myIP = (int)equip.GetProp("BuildCost");
            // An affordable part gets a plain cost and a name starting with 0. An unaffordable
            // part gets a red-tagged cost and a name starting with 1. In both cases the rarity
            // string follows.
            if (UnityAssemblyManager.singleTon.ipLeft >= this.myIP)
            {
                this.infoLabel2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(GlobalFormulaForEquipSystem.GetACutFormString(SelectablePartDisplayer.CSIPCost, "{l}", GlobalOption.langIndex), "\n"), this.myIP);
                this.name = RuntimeServices.op_Addition("0", this.myEquip.GetRarityString(true));
            }
            else
            {
                this.infoLabel2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ff0000]", GlobalFormulaForEquipSystem.GetACutFormString(SelectablePartDisplayer.CSIPCost, "{l}", GlobalOption.langIndex)), "\n"), this.myIP), "[-]");
                this.name = RuntimeServices.op_Addition("1", this.myEquip.GetRarityString(true));
            }
            // A chassis shows HP rounded to a whole number, so 1234.6 shows as 1235. A turret
            // shows DPS to one decimal, so 12.34 shows as 12.3. Other types leave infoLabel3
            // unchanged.
            if (equip.myBaseType.key == "Chassic")
                this.infoLabel3.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(GlobalFormulaForEquipSystem.GetACutFormString(SelectablePartDisplayer.CSHP), "\n"), equip.GetProp("HP").ToString("f0"));
            else if (equip.myBaseType.key == "Turret")
                this.infoLabel3.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(GlobalFormulaForEquipSystem.GetACutFormString(SelectablePartDisplayer.CSFirePower), "\n"), equip.GetProp("Dps").ToString("f1"));
        }
        // This check runs even for an invalid slot and reads myEquip.myAdvanceType; a null part
        // is skipped.
        if (this.myTurtReporter && this.myEquip != null && this.myEquip.myAdvanceType.key == "Chassic_T2")
        {
            this.myTurtReporter.myIndex = "BuildTank_4";
            this.myTurtReporter.enabled = true;
        }
        else
        {
            if (this.myTurtReporter && this.myEquip != null && this.myEquip.myAdvanceType.key == "Turret_TB_Cannon_T1")
            {
                this.myTurtReporter.myIndex = "BuildTank_6";
                this.myTurtReporter.enabled = true;
            }
        }
    }
    public virtual void LookDetail()
    {
        if (this.myEquip != null)
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallEquipDisplayer(this.myEquip, "OK");
        }
        else
            this.OnClick();
    }
    /// <summary>
    /// Popup callback: only a reply equal to the localized Select caption fits the part.
    /// </summary>
    public virtual void OpResult(string str)
    {
        if (str == GlobalFormulaForEquipSystem.GetACutFormString(SelectablePartDisplayer.CSSelect, "{l}", GlobalOption.langIndex))
            this.OnClick();
    }
    public virtual void OnClick()
    {
        // This uses myIP from the last Inti, so Inti must have run before the click.
        if (UnityAssemblyManager.singleTon.ipLeft >= this.myIP)
            this.StartCoroutine(UnityAssemblyManager.singleTon.ChangePart(this.myEquip));
        else
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(SelectablePartDisplayer.CSNoIp, "{l}", GlobalOption.langIndex), "OK");
        }
    }
    public virtual void Main() {}
}
