/*
 * Builds the VIP gift list from the server's bought-gift record and sends gift purchases. Awake
 * registers the static singleTon, saves the panel position and starts RefleshPlayerShop. That
 * coroutine clears buyItemRoot, queries user/vipgift/info/, flags each playerVipGiftArray entry
 * and spawns one displayer per entry. GetGiftPacket posts one gift's serverKey and marks it bought
 * on a valid reply. OpenPresee passes a gift to GiftPreseeWindow.Inti.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GiftPackageManager : MonoBehaviour
{

    public static GiftPackageManager singleTon;
    public List<EquipInstance> newEqArray = new List<EquipInstance>();

    public Transform buyItemRoot;
    public UITable buyItemRootTable;
    public UIPanel buyItemPanel;
    public Vector3 buyItemPanelPosition;
    public GiftPackageDisplayer buyItemPrefab;
    public GameObject preseeGroup;
    public GiftPreseeWindow preseeWindowSpt;
    void Awake()
    {
        singleTon = this;
        // Captured before any scrolling so each refresh can move the panel back to this starting
        // position.
        buyItemPanelPosition = buyItemPanel.transform.localPosition;
        StartCoroutine(RefleshPlayerShop());
    }
    void Update()
    {
    }

    public IEnumerator RefleshPlayerShop()
    {
        PopupManager.SetCallBack(null, string.Empty);
        PopupManager.CallAsshole(string.Empty);
        // The root stays hidden while it is emptied and rebuilt, and it is shown again only after
        // a valid reply.
        buyItemRoot.gameObject.SetActive(false);
        foreach (Transform child in buyItemRoot)
        {
            Destroy(child.gameObject);
        }
        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/vipgift/info/", form, resultHash, false));
        if (resultHash.isValid)
        {
            var xx = resultHash.hash ["bought"] as UnityScript.Lang.Array;
            List<string> broughtList = new List<string>();
            for(int i=0;i<xx.length;i++)
                broughtList.Add(xx[i] as string);
            // Entries missing from the server's list are set back to false, so flags left over
            // from an earlier refresh are cleared.
            for (int i = 0; i < PlayerData.singleTon.playerVipGiftArray.Length; i++)
            {
                if(broughtList.Contains(PlayerData.singleTon.playerVipGiftArray[i].serverKey))
                PlayerData.singleTon.playerVipGiftArray[i].brought = true;
                else
                    PlayerData.singleTon.playerVipGiftArray[i].brought = false;
                GiftPackageDisplayer newItem = (GiftPackageDisplayer)Instantiate(buyItemPrefab);
                newItem.Inti(PlayerData.singleTon.playerVipGiftArray[i]);
                newItem.transform.parent = buyItemRoot;
                newItem.gameObject.SetActive(true);
            }
        }
        else
            yield break;

        // Resetting the position together with the clip range's X and Y offsets returns the
        // scrolled panel to its origin.
        buyItemPanel.transform.localPosition = buyItemPanelPosition;
        buyItemPanel.clipRange = buyItemPanel.clipRange
            .ChangeY(0);
        buyItemPanel.clipRange = buyItemPanel.clipRange
            .ChangeX(0);
        buyItemRootTable.Reposition();
        buyItemRoot.gameObject.SetActive(true);
        PopupManager.CancelAsshole();
    }

    public IEnumerator GetGiftPacket(VipGift data)
    {

        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        form.AddField("gift_id", data.serverKey);
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/vipgift/buy/", form, resultHash, true));
        if (resultHash.isValid)
        {
            AwardDisplayer.singleTon.PopWindow(LocLang.GetLocString("VipGift_BuyComplete"));
            // Indexes playerVipGiftArray by clientKey, so a gift's clientKey must equal its array
            // index.
            PlayerData.singleTon.playerVipGiftArray[data.clientKey].brought = true;
        }
    }

    public void OpenPresee(VipGift data)
    {
        preseeGroup.SetActive(true);
        StartCoroutine(preseeWindowSpt.Inti(data));
    }

    public void ClosePresee()
    {
        preseeGroup.SetActive(false);
    }
    
}
