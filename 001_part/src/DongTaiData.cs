/*
 * Builds one news entry from a server hashtable: the type and time strings are copied, and the
 * args array supplies the avatar, the name and up to two optional extra values.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DongTaiData {
    public int avatar = new int();
    public string name = null;
    public string code = null;
    public string time = null;
    public string value1 = null;
    public string value2 = null;

    public DongTaiData (System.Collections.Hashtable hash) {
        this.code = (hash["type"] as string);
        this.time = (hash["time"] as string);
        // args[0] is turned into a string and parsed, so a non-numeric first argument throws here.
        this.avatar = int.Parse((string)Boo.Lang.Runtime.RuntimeServices.Coerce((hash["args"] as UnityScript.Lang.Array)[0], typeof(string)));
        this.name = ((hash["args"] as UnityScript.Lang.Array)[1] as string);
        if ((hash["args"] as UnityScript.Lang.Array).length >= 3) this.value1 = ((hash["args"] as UnityScript.Lang.Array)[2] as string);
        if ((hash["args"] as UnityScript.Lang.Array).length >= 4) this.value2 = ((hash["args"] as UnityScript.Lang.Array)[3] as string);
    }
}
