/*
 * Shows one in-app purchase offer. Inti binds a NewIapItem: it sets the amount and price labels,
 * names the GameObject after the item key and picks the month-card or normal layout and icon.
 * Update re-checks the item's gift fields every frame and shows or hides the gift texts. OnClick
 * starts IapManager's purchase coroutine for the bound item, so Inti must run before either Update
 * or a click.
 */
using System;
using UnityEngine;

[Serializable]
public class IapButton : MonoBehaviour
{
    public Transform myTF;

    public NewIapItem myItem;

    public GameObject monthCardGroup;

    public GameObject nomalIapGroup;

    public UILabel gemAmountLabel;

    public UILabel gemPriceLabel;

    public UILabel gemGiftInfoLabel;

    public UILabel gemGiftLabel;

    public UISprite myIcon;

    public UILabel firstTimeLabel;

    public UISprite myJianLabel;

    [NonSerialized]
    public static float firstPurchaseRate;

    [NonSerialized]
    public static int firstPurchaseMax;

    public virtual void Update()
    {
        // A gift of "0" counts as no gift, the same as null or empty; both gift labels are then
        // disabled.
        if (!string.IsNullOrEmpty(myItem.gift) && myItem.gift != "0")
        {
            gemGiftInfoLabel.enabled = true;
            gemGiftLabel.text = "另[ffff00]赠送{meow}金条[-]".Replace("{meow}", myItem.gift);
        }
        else
        {
            gemGiftInfoLabel.enabled = false;
            gemGiftLabel.enabled = false;
        }

        if (!string.IsNullOrEmpty(myItem.firstPurchaseGift))
        {
            firstTimeLabel.gameObject.SetActive(true);
            // The "{meow}" placeholder in the template is replaced with the first-purchase gift
            // amount.
            firstTimeLabel.text = "本次充值额外[ffff00]赠送{meow}金条!![-]".Replace("{meow}", myItem.firstPurchaseGift);
        }
        else
        {
            firstTimeLabel.gameObject.SetActive(false);
        }
    }

    public virtual void Inti(NewIapItem item)
    {
        myItem = item;
        gemAmountLabel.text = "x" + myItem.gemAmount;
        // The price shown is priceAmount times IapManager.MoneyDisplayMutiply, then a space, then
        // the currency text taken from IapManager.CSRealMoney.
        gemPriceLabel.text = string.Empty + myItem.priceAmount * IapManager.MoneyDisplayMutiply + " " + GlobalFormulaForEquipSystem.GetACutFormString(IapManager.CSRealMoney);
        gameObject.name = myItem.myKey;

        // The "MonthCard" key is renamed to "0" and always uses the largest icon.
        if (gameObject.name == "MonthCard")
        {
            gameObject.name = "0";
            monthCardGroup.SetActive(true);
            nomalIapGroup.SetActive(false);
            myIcon.spriteName = "iapgem3";
        }
        else
        {
            monthCardGroup.SetActive(false);
            nomalIapGroup.SetActive(true);

            // Normal offers pick an icon by gem amount: 50 gives iapgem1, 150 gives iapgem2, and
            // 300 or more gives iapgem3.
            if (myItem.gemAmount < 100)
            {
                myIcon.spriteName = "iapgem1";
            }
            else if (myItem.gemAmount < 300)
            {
                myIcon.spriteName = "iapgem2";
            }
            else
            {
                myIcon.spriteName = "iapgem3";
            }
        }

        // A tag of only spaces counts as empty and leaves the badge as it was. Otherwise the tag
        // itself is used as the sprite name.
        if (!string.IsNullOrEmpty(item.tag.Replace(" ", string.Empty)))
        {
            myJianLabel.gameObject.SetActive(true);
            myJianLabel.enabled = true;
            myJianLabel.spriteName = item.tag;
        }
    }

    public virtual void OnClick()
    {
        StartCoroutine(IapManager.singleTon.SendIapMessage(myItem));
    }

    public virtual void Main()
    {
    }
}
