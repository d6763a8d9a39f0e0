/*
 * Gathers values under string keys, each key holding a list of strings, and totals a key's list as
 * a float when asked. Push appends to the list for a key and creates the list on first use. Get
 * parses and sums it, and Clear drops every key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PropAddDic
{
    public Dictionary<string, List<string>> myDic;

    [NonSerialized]
    public static float foo;

    public string prop;

    public PropAddDic()
    {
        myDic = new Dictionary<string, List<string>>();
    }

    public virtual void Clear()
    {
        myDic.Clear();
    }

    public virtual void Push(string key, float val)
    {
        // A float is stored in its string form and parsed back by Get.
        Push(key, string.Empty + val);
    }

    public virtual void Push(string key, string val)
    {
        if (myDic.ContainsKey(key))
        {
            myDic[key].Add(val);
        }
        else
        {
            List<string> temp = new List<string>();
            temp.Add(val);
            myDic[key] = temp;
        }
    }

    public virtual float Get(string key)
    {
        if (!myDic.ContainsKey(key))
        {
            // An unknown key sums to 0 instead of failing.
            return 0;
        }

        // The running total is a static field, so every instance shares it.
        foo = 0;
        {
            foreach (string temp in myDic[key])
            {
                foo += float.Parse(temp);
            }
        }

        return foo;
    }
}
