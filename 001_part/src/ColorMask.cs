/*
 * Turns one hashtable entry into a colour option. The "clr" value is split on commas into four
 * floats used as red, green, blue and alpha; "vip" and "price" become integers. The display name
 * is looked up from the key.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

[System.Serializable]
public class ColorMask
{
    public string key;
    public Color color;
    public int vipNeed;
    public int cost;
    [System.NonSerialized]
    public static string[] tempStrs;
    public virtual void Inti(string _key, Hashtable hash)
    {
        key = _key;
       
        // tempStrs is a static buffer, so every ColorMask overwrites it on each parse.
        tempStrs = Regex.Split(hash["clr"] as string,",",RegexOptions.IgnoreCase);
        color = new Color(float.Parse(tempStrs[0]),float.Parse(tempStrs[1]),float.Parse(tempStrs[2]),float.Parse(tempStrs[3]));
        vipNeed = int.Parse(hash["vip"] as string);
        cost = int.Parse(hash["price"] as string);
        
    }
    public virtual string GetName()
    {
        return LocLang.GetLocString("ColorName_" + key);
    }
}
