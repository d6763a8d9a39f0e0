/// <summary>
/// Keeps one persistent instance holding the player's gifts keyed by id. IntiGifts empties the
/// dictionary and refills it through StroageGifts, which parses each entry into a Gift. The GetGift
/// coroutine asks the server to claim one id, shows the first equipment returned under "parts", and
/// then drops that id from the dictionary.
/// </summary>
[System.Serializable]
public class GiftManager : UnityEngine.MonoBehaviour
{
    public System.Collections.Generic.Dictionary<int, Gift> giftDic = new System.Collections.Generic.Dictionary<int, Gift>();
    
    [System.NonSerialized]
    public static GiftManager singleTon;
    [System.NonSerialized]
    public static bool haveGift = false;
    
    public virtual void Awake()
    {
        // The first instance becomes singleTon and survives scene loads; any later duplicate
        // destroys its own GameObject.
        if (!singleTon)
        {
            singleTon = this;
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }
        else if (singleTon != this)
            UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void IntiGifts(System.Collections.Hashtable hash)
    {
        giftDic.Clear();
        StroageGifts(hash);
    }

    public virtual void StroageGifts(System.Collections.Hashtable hash)
    {
        if (hash.Keys.Count > 0)
        {
            foreach (System.Collections.DictionaryEntry keyvalue in hash)
            {
                // Keys that ToBool reports as false are skipped; the others go through int.Parse,
                // so a non-string or non-numeric key throws.
                if (Boo.Lang.Runtime.RuntimeServices.ToBool(keyvalue.Key))
                {
                    Gift meo = new Gift();
                    meo.Inti(int.Parse(keyvalue.Key as string), keyvalue.Value as System.Collections.Hashtable);
                    // Indexer assignment, so a repeated id keeps the last entry instead of
                    // throwing.
                    giftDic[meo.giftid] = meo;
                }
            }
        }
    }

    public System.Collections.IEnumerator GetGift(int index)
    {
        if (giftDic.ContainsKey(index))
        {
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();
            form.AddField("gift_id", index);
            NetDataHash resultHash = new NetDataHash();
            yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("user/receive/gift/", form, resultHash, true));
            // Only a valid reply that has a "parts" table opens the equipment popup, and only when
            // at least one equipment is imported.
            if (resultHash.isValid)
                if (resultHash.hash.ContainsKey("parts"))
                {
                    System.Collections.Generic.List<EquipInstance> newEqArray = RandomEquipManager.ImportEquips(resultHash.hash["parts"] as System.Collections.Hashtable);
                    if (newEqArray.Count > 0)
                    {
                        PopupManager.SetCallBack(null, string.Empty);
                        PopupManager.CallEquipDisplayer(newEqArray[0], "OK");
                    }
                }
            // Removal happens whatever the server result, so the gift stays off the list until the
            // next fetch rebuilds the dictionary.
            giftDic.Remove(index);
        }
        else
            giftDic.Remove(index);
    }
}
