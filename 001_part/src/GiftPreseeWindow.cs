/*
 * Previews one VIP gift as an icon grid with a title and a buy button. Inti rebuilds the grid and
 * stretches the window to fit it. Update keeps the button's text, color and collider in step with
 * myData.brought every frame. ClickBuyButton passes a permitted purchase to
 * GiftPackageManager.GetGiftPacket.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GiftPreseeWindow : MonoBehaviour
{

    public VipGift myData;
    public Transform myUpGroup;
    public Transform myDownGroup;
    public UILabel myTitle;
    public Transform myRoot;
    public GenricIcon iconPrefab;
    public Transform myBg;
    public Transform iconBg;
    private float myBgScaleY;
    private float iconBgScaleY;

    public UILabel buyLabel;
    public GameObject buyButton;
    public UISprite buyButtonBg;
    void Start()
    {
        // The base heights are stored once, so each Inti call grows the backgrounds from them
        // instead of compounding earlier growth.
        myBgScaleY = myBg.localScale.y;
        iconBgScaleY = iconBg.localScale.y;
    }
    void Update()
    {
        // A price of zero marks a free gift, which changes the wording. A bought gift greys out
        // the button and disables its collider so it ignores clicks.
        if (myData.brought)
        {
            if(myData.price == 0)
                buyLabel.text = LocLang.GetLocString("VipGift_Got");
            else
                buyLabel.text = LocLang.GetLocString("VipGift_Brough");
            buyLabel.color = Color.gray;
            buyButtonBg.color = Color.gray;
            buyButton.collider.enabled = false;
        }
        else
        {
            if(myData.price == 0)
                buyLabel.text = LocLang.GetLocString("VipGift_Get");
            else
                buyLabel.text = LocLang.GetLocString("VipGift_Buy");
            buyLabel.color = Color.white;
            buyButtonBg.color = Color.white;
            buyButton.collider.enabled = true;
        }
    }

    public IEnumerator Inti(VipGift data)
    {
        myData = data;
        animation.Play();
        foreach (Transform child in myRoot)
        {
            Destroy(child.gameObject);
        }
        // Waits one frame, because Destroy only takes effect at the end of the frame, before new
        // icons are added.
        yield return null;
        float totalCount = data.keys.Length;
        // There are four icons per row, and totalCount is a float, so 6 keys give Ceil(1.5)=2
        // rows. The top group then goes to Y=125, the bottom to -100, and both backgrounds grow by
        // 200.
        int totalLine = (int)Mathf.Ceil(totalCount / 4);
        myUpGroup.localPosition = myUpGroup.localPosition.ChangeY(50 * totalLine + 25);
        myDownGroup.localPosition = myDownGroup.localPosition.ChangeY(-50 * totalLine);
        myBg.localScale = myBg.localScale.ChangeY(myBgScaleY + 100 * totalLine);
        iconBg.localScale = iconBg.localScale.ChangeY(iconBgScaleY + 100 * totalLine);
        for (int i = 0; i < totalCount; i++)
        {
            GenricIcon newIcon = (GenricIcon)Instantiate(iconPrefab);
            newIcon.IntiFromWebFormat(data.keys[i], data.contents[i], false);
            newIcon.transform.parent = myRoot;
            newIcon.transform.localScale = Vector3.one;
            // Icon i sits in column i%4 and row i/4, 100 units apart, so icon 5 lands at
            // (100,-100).
            newIcon.transform.localPosition = new Vector3(i % 4 * 100,
                                                          i / 4 * -100,
                                                          0);
            newIcon.gameObject.SetActive(true);
        }
        if(data.clientKey==0)
            myTitle.text = "首充礼包";
        else
            myTitle.text = "VIP" + data.clientKey +  "礼包";
    }

    public void ClickBuyButton()
    {
        // For the clientKey 0 gift, CheckPaid must succeed first; otherwise the press does
        // nothing.
        if (myData.clientKey == 0 && !PlayerData.singleTon.CheckPaid()) 
            return;
        if (PlayerData.singleTon.CheckVIP(myData.clientKey))
        {
            // The gem call only checks the balance; the server's reply sets it, so a refused
            // request costs nothing.
            if (PlayerData.singleTon.AddOrConsumeGem(-myData.price))
                StartCoroutine(GiftPackageManager.singleTon.GetGiftPacket(myData));
            else
                return;
        }
        else
        {
            return;
        }
    }

}
