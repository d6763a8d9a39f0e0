/*
 * Draws one unit slot on the selection screen and forwards clicks as PlayerSelectUnit with its
 * index. Inti picks the background by the unit's rarity, shows the add icon for an empty slot, and
 * locks the slot while the player is below its unlock level.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class UnitSelectButton : MonoBehaviour
{
    public UnitSelectButton()
    {
    }
    [NonSerialized]
    public static string CSUnlock = "Unlock at {num}{l}{num}级解锁";
    public int myIndex;
    public Transform myPos;
    public GameObject myCloseButton;
    public float totalDrag;
    public UITexture backBg;
    public UILabel unlockLabel;
    public Texture[] bgTextures;
    public Texture lockTexture;
    public GameObject addIcon;
    public virtual void Inti(UnitData unit)
    {
        // An empty slot counts as rarity 0, which also indexes bgTextures, so bgTextures needs an
        // entry for 0 and for every rarity.
        int textRarity = default(int);
        if (unit == null)
            textRarity = 0;
        else
            textRarity = unit.GetRarity();
        this.backBg.material.mainTexture = this.bgTextures[textRarity];
        if (textRarity == 0)
            this.addIcon.SetActive(true);
        else
            this.addIcon.SetActive(false);
        // Slots past the end of posUnlockLevel never lock. With a required level of 10 and player
        // level 7, the collider is disabled and 10 is written into the label.
        if (((System.Array)UnitSelectManager.posUnlockLevel).Length > this.myIndex && PlayerData.singleTon.playerLevel < UnitSelectManager.posUnlockLevel[this.myIndex])
        {
            ((Component)this).collider.enabled = false;
            this.backBg.material.mainTexture = this.lockTexture;
            this.unlockLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(UnitSelectButton.CSUnlock).Replace("{num}", RuntimeServices.op_Addition(string.Empty, UnitSelectManager.posUnlockLevel[this.myIndex]));
        }
        this.backBg.MarkAsChanged();
    }
    public virtual void OnClick()
    {
        UnitSelectManager.singleTon.PlayerSelectUnit(this.myIndex);
    }
    public virtual void Main() {}
}
