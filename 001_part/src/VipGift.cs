/*
 * Holds one gift offer read from a hashtable: current and original price plus paired type and
 * value strings stored in keys and contents.
 */
using System;
using System.Collections;

[System.Serializable]
public class VipGift
{
    public string serverKey;
    public int clientKey;
    public int oldPrice;
    public int price;
    public String[] keys;
    public String[] contents;

    public bool brought;
    [System.NonSerialized]
    public static int i;
    public virtual void Import(System.Collections.Hashtable hash)
    {
        // Assumes half the keys, minus one, are type/value pairs. Example: price, origin, type1,
        // value1, type2, value2 is six keys, giving 6/2-1 = 2 slots.
        keys = new String[(hash.Keys.Count/2) - 1];
            contents = new String[(hash.Keys.Count/2) - 1];
        if (hash.ContainsKey("price"))
            price =  int.Parse(hash["price"] as string);
        if (hash.ContainsKey("origin"))
            oldPrice = int.Parse(hash["origin"] as string);
        
        
        // Uses the static i as the loop counter, shared by every VipGift. A missing typeN or
        // valueN leaves that slot null.
        for (i = 0; i < keys.Length; i++)
        {
            if (hash.ContainsKey("type" + (i + 1)))
            {
                keys[i] = hash["type" + (i + 1)] as string;
            }
            if (hash.ContainsKey("value" + (i + 1)))
            {
                contents[i] = hash["value" + (i + 1)] as string;
            }

        }
    }
}
