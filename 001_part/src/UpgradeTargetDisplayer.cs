/*
 * Shows one equipment entry in a scrolling upgrade list and disables its widgets while it is
 * outside a vertical band. Inti assigns an EquipInstance, sets the equipped marker and the object
 * name, and checks visibility one frame later. The costly icon and label setup in TrueInti runs
 * only when the entry first becomes visible after an Inti. Update rechecks visibility whenever the
 * entry's y changes and reinitialises it when the equipment reports a new value, except that
 * Chassic entries flag the whole target list for refresh instead. ToUpgrade and ToEvolution check
 * limits before passing the equipment to StrengthenManager.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UpgradeTargetDisplayer : MonoBehaviour
{
    public Transform myTF;

    public EquipInstance myEquip;
    /// <summary>
    /// The y last checked; CheckDisplay runs again only when myTF's y differs from it.
    /// </summary>
    public float lastY;
    public UIWidget[] myHideWidgets;
    public bool displaying;
    /// <summary>
    /// Set by TrueInti once the widgets are filled; Inti clears it so the next visible check
    /// refills them.
    /// </summary>
    public bool intied;
    public bool isBorder;

    public UITexture iconBG;
    public UITexture icon;
    public Texture iconBGNull;
    public Texture iconNull;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel[] infoLabel;
    public GameObject upgradeButton;
    public GameObject evolutionButton;
    public UITexture equipingCheck;

    public Texture tankEquiping;
    public Texture equipEquiping;

    public TurtPosReporter myTurtReporter;

    /// <summary>
    /// Static scratch values shared by all instances, meaningful only within a single call.
    /// </summary>
    [System.NonSerialized]
    public static int i = 0;
    [System.NonSerialized]
    public static bool tempBol = false;

    public virtual void Update()
    {
        if (myTF.position.y != lastY)
        {
            CheckDisplay();
            lastY = myTF.position.y;
        }

        // Inti receives the current equipment, so its first step clears isNewValue on it, and this
        // branch fires once per change.
        if (myEquip != null && myEquip.isValid && myEquip.isNewValue)
        {
        	// Chassic entries are not rebuilt in place; the flag asks PartManagementManager to
        	// rebuild the target list.
        	if (myEquip.myBaseType.key == "Chassic")
        	{
        		myEquip.isNewValue = false;
        		PartManagementManager.needRefleshTargetList = 1;
        	}
        	else
            	StartCoroutine(Inti(myEquip));
        }
    }

    public virtual void SetBorder(bool bol)
    {
        isBorder = bol;        
    }
    public virtual void CheckDisplay()
    {
        // Visible when forced by isBorder or when y lies strictly between the two borders; a y
        // equal to either border counts as hidden.
        if (isBorder)
        {
            tempBol = true;
        }
        else if (myTF.position.y < StaticUIManager.widgetUpBorder && myTF.position.y > StaticUIManager.widgetDownBorder)
        {
            tempBol = true;
        }
        else
        {
            tempBol = false;
        }
        // Filling happens lazily on first visibility, before the widgets are re-enabled below.
        if (tempBol && !intied)
        {
            TrueInti();
        }
        // Widgets are toggled only when visibility changes.
        if (tempBol != displaying)
        {
            displaying = tempBol;
            for (i = 0; i < myHideWidgets.Length; i++)
            {
                myHideWidgets[i].enabled = displaying;
            }
        }
    }
    public virtual IEnumerator Inti(EquipInstance equip)
    {
        // Clearing intied makes the next CheckDisplay that finds the entry visible call TrueInti
        // for the new equipment.
        intied = false;
        if (myEquip != null)
            myEquip.isNewValue = false;
        myEquip = equip;

        if (myEquip.isEquiping)
        {
            equipingCheck.gameObject.SetActive(true);
            if (equip.myBaseType.key != "Chassic" && equip.myBaseType.key != "Driver")
                equipingCheck.material.mainTexture = equipEquiping;//装配已装备的部件
            else
                equipingCheck.material.mainTexture = tankEquiping;
            // The GameObject name starts with 0 for equipped and 1 otherwise, followed by the
            // rarity string.
            name = "0" + myEquip.GetRarityString(true);
        }
        else
        {
            equipingCheck.gameObject.SetActive(false);
            name = "1" + myEquip.GetRarityString(true);
        }
        // Only these two advance-type keys enable the reporter with a fixed index; other keys
        // leave it as it was.
        if (myTurtReporter && myEquip.myAdvanceType.key == "AV-M3LT")
        {
            myTurtReporter.myIndex = "UpgradeTank_ToUpgrade";
            myTurtReporter.enabled = true;
        }
        if (myTurtReporter && myEquip.myAdvanceType.key == "ZJ10mmq-3")
        {
            myTurtReporter.myIndex = "BattleAgAg_Upgrade8";
            myTurtReporter.enabled = true;
        }
        // Waits one frame, then checks visibility, which calls TrueInti if the entry is in view.
        yield return null;
        CheckDisplay();
    }
    public virtual void TrueInti()
    {
        intied = true;
        EquipInstance equip = myEquip;
        // Fresh soft-clip materials are created so that the empty branch sets its textures on its
        // own materials; the valid branch replaces them with the equipment's clip materials.
        iconBG.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
        icon.material = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
        if (equip == null || !equip.isValid)
        {
            iconBG.material.mainTexture = iconBGNull;
            icon.material.mainTexture = iconNull;
        }
        else
        {
            iconBG.material = myEquip.GetIconBgMatClip();
            icon.material = myEquip.GetMatClip();
            nameLabel.text = equip.RefleshNguiColorName(false);
            levelLabel.text = LocLang.GetLocString("_Level") + "\n" + equip.myLevel;
            if (equip.myBaseType.key == "Chassic")
            {
                infoLabel[0].text = "类型" + "\n" + LocLang.GetLocString("VehicleType_" + equip.GetPropStr("VehicleType"));
                // Popup strings lose the [00ff00] colour tag, and double spaces become line
                // breaks.
                infoLabel[1].text = equip.GetAPorpStrForPopupDisplay("HP").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
                infoLabel[2].text = equip.GetAPorpStrForPopupDisplay("Dps").Replace("[00ff00]", string.Empty).Replace("  ", "\n");
                upgradeButton.SetActive(true);
                evolutionButton.SetActive(true);
            }
            else
            {
                System.Collections.Generic.List<string> propStrList = equip.GetPorpStrListForPopupDisplay();
                // Fills only as many labels as both the array and the list allow, so 3 labels and
                // 5 strings fill 3; this local i hides the static one.
                for (int i = 0; i < Mathf.Min(infoLabel.Length, propStrList.Count); i++)
                {
                    infoLabel[i].text = propStrList[i].Replace("[00ff00]", string.Empty).Replace("  ", "\n");
                }
                // Non-Chassic items hide the evolution button, so the upgrade button takes its
                // place.
                upgradeButton.transform.position = evolutionButton.transform.position;
                upgradeButton.SetActive(true);
                evolutionButton.SetActive(false);
            }
        }
    }
    public virtual void LookDetail()
    {
        if (myEquip != null)
        {
            // Clears any earlier popup callback before opening the detail view.
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallEquipDisplayer(myEquip, "OK");
        }
    }
    public virtual void OnClick()
    {
        
    }
    public virtual void ToEvolution()
    {
        // At or above the maximum evolution level a popup blocks the action; below it, only
        // Chassic items are passed on and other types do nothing.
        if (myEquip.evolutionLevel >= myEquip.evolutionLevelMax)
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallPopupOneButton(string.Empty, "您选择的坦克无法被进化", "OK");
            return;
        }
        if (myEquip.myBaseType.key == "Chassic")
            StrengthenManager.singleTon.EvolveTank(myEquip);
    }
    public virtual void ToUpgrade()
    {
        // The cap is the player's level, so an item at level 10 with a level-10 player gets the
        // popup instead of an upgrade.
        if (myEquip.myLevel >= PlayerData.singleTon.playerLevel)
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallPopupOneButton(string.Empty, "您选择的升级对象已达到玩家等级", "OK");
            return;
        }
        if (myEquip.myBaseType.key == "Chassic")
            StrengthenManager.singleTon.UpgradeTank(myEquip);
        else if (myEquip.myBaseType.key == "Driver")
            StrengthenManager.singleTon.UpgradeDriver(myEquip);
        else
            StrengthenManager.singleTon.UpgradeEquip(myEquip);
    }
}
