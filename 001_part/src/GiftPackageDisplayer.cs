/// <summary>
/// Displays one VIP gift package and its buy button. Inti sets the name from the package's
/// clientKey and shows either the free group or the old and new gem prices. Update restyles the
/// button every frame from the brought flag and the price. OnClick opens a preview through
/// GiftPackageManager, and Buy runs the purchase checks before starting that manager's
/// GetGiftPacket coroutine.
/// </summary>
[System.Serializable]
public class GiftPackageDisplayer : UnityEngine.MonoBehaviour
{
    public VipGift myData;

    public UILabel nameLabel;
    public UILabel oldPriceLabel;
    public UILabel newPriceLabel;

    public UnityEngine.GameObject buyButton;
    public UISprite buyButtonBg;
    public UILabel buyLabel;

    public UnityEngine.GameObject freeGroup;
    public UILabel freeLabel;
    public UnityEngine.GameObject normalGroup;

    public virtual void Start()
    {

    }

    public virtual void Update()
    {
        // A price of 0 marks a free package, so the text switches between the Got and Get keys
        // rather than Brough and Buy; gray means bought, white means available.
        if (myData.brought)
        {
            if (myData.price == 0)
                buyLabel.text = LocLang.GetLocString("VipGift_Got");
            else
                buyLabel.text = LocLang.GetLocString("VipGift_Brough");
            buyLabel.color = UnityEngine.Color.gray;
            buyButtonBg.color = UnityEngine.Color.gray;
            buyButton.collider.enabled = false;
        }
        else
        {
            if (myData.price == 0)
                buyLabel.text = LocLang.GetLocString("VipGift_Get");
            else
                buyLabel.text = LocLang.GetLocString("VipGift_Buy");
            buyLabel.color = UnityEngine.Color.white;
            buyButtonBg.color = UnityEngine.Color.white;
            buyButton.collider.enabled = false;
        }
    }

    public virtual void Inti(VipGift data)
    {
        myData = data;
        // The localization key is the prefix plus clientKey, e.g. clientKey 3 gives
        // "VipGift_PakName3".
        nameLabel.text = LocLang.GetLocString("VipGift_PakName" + myData.clientKey);
        if (myData.price == 0)
        {
            freeGroup.SetActive(true);
            normalGroup.SetActive(false);
            freeLabel.text = LocLang.GetLocString("VipGift_FreePacket");
        }
        else
        {
            freeGroup.SetActive(false);
            normalGroup.SetActive(true);
            // Each label reads caption, line break, amount, then the gem suffix; e.g. oldPrice 300
            // puts "300" followed by the suffix on the second line.
            oldPriceLabel.text = LocLang.GetLocString("VipGift_OldPrice") + '\n' + myData.oldPrice + LocLang.GetLocString("_Gem");
            newPriceLabel.text = LocLang.GetLocString("VipGift_NewPrice") + '\n' + myData.price + LocLang.GetLocString("_Gem");
        }
        gameObject.name = string.Empty + data.clientKey;
        buyLabel.color = UnityEngine.Color.white;
        buyButtonBg.color = UnityEngine.Color.white;
        buyButton.collider.enabled = false;
    }

    public virtual void OnClick()
    {
        GiftPackageManager.singleTon.OpenPresee(myData);
    }

    public new void Buy()
    {
        // A package already bought ends here, with no check and no request.
        if (myData.brought)
            return;
        // clientKey 0 must also pass CheckPaid before the VIP check runs.
        if (myData.clientKey == 0)
        {
            if (!PlayerData.singleTon.CheckPaid())
                return;
        }
        // The gem balance is checked only after the VIP check passes; the server's reply sets it.
        if (PlayerData.singleTon.CheckVIP(myData.clientKey))
        {
            // Passes the negated price, e.g. price 50 sends -50; a false result ends Buy without a
            // request.
            if (!PlayerData.singleTon.AddOrConsumeGem(-myData.price))
                return;
        }
        else
            return;
        // Runs only after the gem check passed.
        StartCoroutine_Auto(GiftPackageManager.singleTon.GetGiftPacket(myData));   
    }
}
