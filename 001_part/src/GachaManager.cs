/*
 * Downloads the lucky-draw list and its images, and parses player shop data. Inti is a coroutine
 * that fetches the list and builds one GachaItem per entry. It then downloads each item's PNG into
 * local storage, publishing progress through the static totalDownloads, curDownload and
 * downloadFinish fields for other code to poll. A single instance survives scene loads, and each
 * loaded level clears downloadFinish until Inti runs again.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;


[System.Serializable]
public class GachaManager : MonoBehaviour
{
    public static GachaManager singleTon;
    public List<GachaItem> myItems = new List<GachaItem>();
    public List<PlayerShopItem> playerItems = new List<PlayerShopItem>();
    public static bool downloadFinish;
    public static int totalDownloads;
    public static int curDownload;
    public string[] downloadUrls;
    public static string CSDownloadFail = "Save temp file failed, please make sure that your device have enough storage space.{l}资源保存失败,请确保您的设备有充足的储存空间。";
    /// <summary>
    /// The loop index and retry count are fields, so they keep their values across the coroutine's
    /// yields; retry counts failed attempts for the current image only.
    /// </summary>
    int i;
    int retry;

    public virtual void Awake()
    {
        if (!singleTon)
        {
            singleTon = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (singleTon != this)
        {
            Destroy(gameObject);
        }

    }

    public virtual void OnLevelWasLoaded()
    {
        downloadFinish = false;
    }

    public virtual IEnumerator Inti()
    {
        // On the WP8 player, the first run marks itself done and skips all downloads; later runs
        // take the normal path.
        if (Application.platform == RuntimePlatform.WP8Player && PlayerPrefs.GetInt("notFirstTime", 0) == 0)
        {
            PlayerPrefs.SetInt("notFirstTime", 1);
            downloadFinish = true;
            yield break;
        }

        downloadFinish = false;
        totalDownloads = 0;
        curDownload = 0;
        myItems.Clear();


        int phase = 0;

        // The list request is repeated, with no wait or limit, until one returns without error; a
        // reply lacking "luckydraws" still ends the loop with zero items.
        while (phase == 0)
        {
            WWW w = new WWW(GlobalOption.serviceAd + "sys/luckydraw_list/");
            yield return w;
            if (string.IsNullOrEmpty(w.error))
            {
                phase = 1;
                Hashtable rawHash = new Hashtable();
                rawHash = JSON.ParseJSON(w.text);
                if (rawHash.ContainsKey("luckydraws"))
                {
					UnityScript.Lang.Array rawArray = rawHash["luckydraws"] as UnityScript.Lang.Array;
                    for(i = 0; i < rawArray.length; i++)
                    {
                        // Entries that are not JSON objects are skipped, so totalDownloads counts
                        // only parsed items.
                        if (rawArray[i] is Hashtable)
                        {
                            GachaItem newItem = new GachaItem();
                            newItem.Inti(rawArray[i] as Hashtable);
                            myItems.Add(newItem);
                        }
                    }
                }

                totalDownloads = myItems.Count;
            }
        }

        while (curDownload < totalDownloads)
        {
            if (PopupAssHole.curAH)
                PopupAssHole.curAH.textLabel.text = "下载黑市素材" + (curDownload + 1) + "/" + totalDownloads;

            long filesize = GetSetFiles.GetFileSize(myItems[curDownload].myID + ".png");

            // An image is fetched only when the saved file is 1024 bytes or smaller; larger files
            // count as already present and are skipped.
            if (filesize <= 1024)
            {
                WWW www = new WWW(GlobalOption.serviceSecAd + "static/resource/" + myItems[curDownload].myID + ".png");
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    if(GetSetFiles.SetImage(myItems[curDownload].myID + ".png", www.texture))
                    {
                        curDownload++;
                        retry = 0;
                    }
                    else
                    {
                        PopupManager.SetCallBack(null, string.Empty);
                        PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(GachaManager.CSDownloadFail), "OK");

                        // Jumping curDownload to the total ends the loop, so no later images are
                        // attempted after a save fails, and downloadFinish is still set.
                        curDownload = totalDownloads;
                    }
                }
                else
                {
                    Debug.Log(www.error);
                    Debug.Log(GlobalOption.serviceSecAd + "static/resource/" + myItems[curDownload].myID + ".png");
                    // Network errors retry the same image; on the third failure (retry 1, 2, 3) it
                    // is skipped and the counter resets for the next one.
                    retry++;
                    if(retry >= 3)
                    {
                        curDownload++;
                        retry = 0;
                    }
                }
            }
            else
            {
                curDownload++;
                retry = 0;
            }      
        }

        downloadFinish = true;

    }

    public virtual void IntiPlayerShop(Hashtable hash)
    {
        PlayerShopItem pItem;
        playerItems.Clear();
        if (hash.Keys.Count > 0)
        {
            foreach (DictionaryEntry content in hash)
            {
                // Only entries whose key Boo's runtime converts to true become shop items; each
                // key is passed on as a string and its value as a Hashtable.
                if (Boo.Lang.Runtime.RuntimeServices.ToBool(content.Key))
                {
                    pItem = new PlayerShopItem();
                    pItem.Inti(content.Key as string, content.Value as Hashtable);
                    playerItems.Add(pItem);
                }
            }
        }
    }

    public virtual void Quit(string str)
    {
        Application.Quit();
    }

    public virtual void Main()
    {
    }
}
