/// <summary>
/// Holds one gift entry parsed from a server hashtable: its id, a type and content pair, and an
/// info string.
/// </summary>
[System.Serializable]
public class Gift
{
    [System.NonSerialized]
    public static string tempStr;
    
    public int giftid;
    public string giftType;
    public string giftContent;
    public string giftInfo;
    public string giftShard;

    public virtual void Inti(int key, System.Collections.Hashtable hash)
    {
        giftid = key;
        // Expects hash["gift"] to be an array with the type at 0 and the content at 1; if the key
        // is missing, indexing null throws.
        giftType = (hash["gift"] as UnityScript.Lang.Array)[0] as string;
        giftContent = (hash["gift"] as UnityScript.Lang.Array)[1] as string;
        giftInfo = hash["info"] as string;
    }
}
