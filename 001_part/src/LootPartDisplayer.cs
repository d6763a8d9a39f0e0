/*
 * Fills one slot showing a part: its icons, a colored name and two info lines. The info lines
 * depend on whether the part is a shard and on its base type. A click opens PopupManager's
 * equipment popup for the part.
 */
using System;

using Boo.Lang;

using UnityEngine;

[System.Serializable]
public class LootPartDisplayer : MonoBehaviour
{
    public static string CSLevel = "Level{l}等级";
    public static string CSCount = "Count{l}数量";
    public static string CSXPProvide = "XP Provide: {l}拆解经验: ";
    public static string CSFirePower = "DPS{l}秒伤";
    public static string CSHP = "HP{l}耐久";
    public static string CSPrice = "Price{l}售价";
    public static string CSNeed = "Need{l}合成需求";
    public Transform myTF;

    public EquipInstance myEquip;

    public UITexture iconBG;
    public UITexture icon;
    public Texture iconBGNull;
    public Texture iconNull;

    public UILabel nameLabel;
    public UILabel infoLabel1;
    public UILabel infoLabel2;

    public GameObject sellingCheck;

    public virtual void Inti(EquipInstance equip)
    {
        myEquip = equip;

        // Each Inti gives both icons new material instances with the "Unlit/Transparent Colored"
        // shader, so setting mainTexture affects only this slot.
        iconBG.material = new Material(Shader.Find("Unlit/Transparent Colored"));
        icon.material = new Material(Shader.Find("Unlit/Transparent Colored"));

        // A null or invalid equip gets the placeholder textures and empty labels. myEquip still
        // stores it, and LookDetail checks only for null.
        if ( equip == null || !equip.isValid )
        {
            iconBG.material.mainTexture = iconBGNull;
            icon.material.mainTexture = iconNull;

            nameLabel.text = string.Empty;

            infoLabel1.text = string.Empty;
            infoLabel2.text = string.Empty;
        }
        else
        {
            iconBG.material.mainTexture = equip.GetIconBg();
            icon.material.mainTexture = equip.GetIcon();

            // The name opens with NGUI's color tag for the part color, and "[-]" closes it after
            // the name.
            nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
            nameLabel.text += equip.RefleshName() + "[-]" + "\n";


            if (equip.isShard)
            {
                // Shard counts come from PlayerData's partShardsDic, keyed by the part's webId;
                // the part's entry must already be there.
                infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSCount) + "\n" + PlayerData.singleTon.partShardsDic[equip.webId].myShardLastChange;
                infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSNeed) + "\n" + PlayerData.singleTon.partShardsDic[equip.webId].myShadeExchangeCount;
            }
            else
            {
                infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLevel) + "\n" + equip.myLevel;
                // The second line depends on base type: Chassic shows HP, Turret shows Dps and
                // SellPart shows SellPrice. "f0" rounds, so 1234.6 gives "1235", while "f1" keeps
                // one decimal. Any other type shows "--".
                if (equip.myBaseType.key == "Chassic") infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSHP) + "\n" + equip.GetProp("HP").ToString("f0");
                else if (equip.myBaseType.key == "Turret") infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSFirePower) + "\n" + equip.GetProp("Dps").ToString("f1");
                else if (equip.myBaseType.key == "SellPart") infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSPrice) + "\n" + equip.GetProp("SellPrice").ToString("f0");
                else infoLabel2.text = "--";
            }
        }

        // Renames the GameObject to the part's rarity string, or an empty name when there is no
        // equip.
        name = myEquip != null ? myEquip.GetRarityString(true) : string.Empty;
    }

    public void LookDetail()
    {
        if (myEquip != null)
        {
            // Clears any earlier popup callback before opening the equipment popup with an "OK"
            // button.
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallEquipDisplayer(myEquip, "OK");
        }
    }

    public void OnClick()
    {
        LookDetail();
    }
}
