/*
 * Shows one candidate part in the selection list and lets the player fit it. Inti builds the icon
 * under its anchor on first use, fills the name and level, and reads the build cost into myIP. It
 * then fills the info labels with either four fixed chassis lines or the part's property lines.
 * Comparing myIP with the manager's ipLeft colours the cost, prefixes the object's name, and
 * decides in OnClick between starting ChangePart and showing the shortage popup. Update re-runs
 * Inti when the part is flagged as changed.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class NewSelectablePartDisplayer : MonoBehaviour
{
    public NewSelectablePartDisplayer()
    {
    }
    [NonSerialized]
    public static string CSNoIp = "Insufficient Industry Points.{l}统率力不足";
    public Transform myTF;
    public EquipInstance myEquip;
    public int myIP;
    public Transform myIconAchor;
    public GenricIcon myIcon;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel[] infoLabel;
    public UISprite partSetTag;
    public TurtPosReporter myTurtReporter;
    public virtual void Update()
    {
        if (this.myEquip != null && this.myEquip.isValid && this.myEquip.isNewValue)
            this.Inti(this.myEquip);
    }
    public virtual void Inti(EquipInstance equip)
    {
        // The flag on the part being replaced is cleared. When Update passes the same part back
        // in, this stops the rebuild from repeating.
        if (this.myEquip != null)
            this.myEquip.isNewValue = false;
        this.myEquip = equip;
        if (!this.myIcon)
            this.myIcon = GenricIcon.IntiAnIcon(this.myIconAchor);
        this.myIcon.Inti(this.myEquip, true);
        this.nameLabel.text = equip.RefleshNguiColorName(false);
        this.levelLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("_Level"), "\n"), equip.myLevel);
        this.myIP = (int)equip.GetProp("BuildCost");
        // The chassis layout writes infoLabel[0] to infoLabel[3], so it needs at least four
        // labels.
        if (equip.myBaseType.key == "Chassic")
        {
            this.infoLabel[0].text = RuntimeServices.op_Addition("类型\n", LocLang.GetLocString(RuntimeServices.op_Addition("VehicleType_", equip.GetPropStr("VehicleType"))));
            // Removing the green colour tag and turning double spaces into line breaks puts each
            // popup line's caption above its value.
            this.infoLabel[1].text = equip.GetAPorpStrForPopupDisplay("BuildCost").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
            if (UnityAssemblyManager.singleTon.ipLeft < this.myIP)
                this.infoLabel[1].text = RuntimeServices.op_Addition("[ff0000]", this.infoLabel[1].text);
            this.infoLabel[2].text = equip.GetAPorpStrForPopupDisplay("HP").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
            this.infoLabel[3].text = equip.GetAPorpStrForPopupDisplay("Dps").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
        }
        else
        {
            System.Collections.Generic.List<string> list = equip.GetPorpStrListForPopupDisplay();
            {
                for (int i = 0; i < Mathf.Min(this.infoLabel.Length, list.Count); i += 1)
                {
                    this.infoLabel[i].text = list[i].Replace("[00ff00]", string.Empty).Replace("  ", "\n");
                }
            }
        }
        // The object's name starts with 0 when the part is affordable and 1 when it is not,
        // followed by the rarity string.
        if (UnityAssemblyManager.singleTon.ipLeft >= this.myIP)
            this.name = RuntimeServices.op_Addition("0", this.myEquip.GetRarityString(true));
        else
            this.name = RuntimeServices.op_Addition("1", this.myEquip.GetRarityString(true));
        // Each of three advance-type keys binds the reporter to its own index and enables it; any
        // other part leaves the reporter untouched.
        if (this.myTurtReporter && this.myEquip.myAdvanceType.key == "AV-M3LT")
        {
            this.myTurtReporter.myIndex = "BuildTank_4";
            this.myTurtReporter.enabled = true;
        }
        if (this.myTurtReporter && this.myEquip.myAdvanceType.key == "JSt305-5")
        {
            this.myTurtReporter.myIndex = "BuildTank_6";
            this.myTurtReporter.enabled = true;
        }
        if (this.myTurtReporter && this.myEquip.myAdvanceType.key == "ZJ10mmq-3")
        {
            this.myTurtReporter.myIndex = "BattleAgAg_Upgrade4";
            this.myTurtReporter.enabled = true;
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
    public virtual void OnClick()
    {
        if (UnityAssemblyManager.singleTon.ipLeft >= this.myIP)
            this.StartCoroutine(UnityAssemblyManager.singleTon.ChangePart(this.myEquip));
        else
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(NewSelectablePartDisplayer.CSNoIp, "{l}", GlobalOption.langIndex), "OK");
        }
    }
    /// <summary>
    /// Coroutine for parts of rarity 3 and above: the reporter index is set first and the reporter
    /// is enabled one frame later.
    /// </summary>
    public virtual System.Collections.IEnumerator SetFirst()
    {
        if (this.myTurtReporter && this.myEquip.myRarity >= 3)
        {
            this.myTurtReporter.myIndex = "BlackMarket_OneUp2";
            yield return null;
            this.myTurtReporter.enabled = true;
        }
    }
    public virtual void Main() {}
}
