/*
 * Fills one news row from a DongTaiData with the avatar sprite, a formatted time, the name, and a
 * message picked by the entry's code from localized strings. Names and amounts are wrapped in NGUI
 * color tags. The game object is then renamed from the time, so that later entries get smaller
 * names.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class dongtaiDisplayer : MonoBehaviour {

    public UISprite avatarSprite = null;
    public UILabel nameLabel = null;
    public UILabel timeStr = null;
    public UILabel message = null;
    private string playerName1 = null;
    private string playerName2 = null;

    public dongtaiDisplayer () {}
    // Use this for initialization
    public virtual void Start () {

    }

    public virtual void Inti (DongTaiData dt) {
        // An avatar of -1 uses sprite r; otherwise the index plus one is appended to 0, so avatar
        // 4 gives sprite 05 and avatar 10 gives 011.
        if (dt.avatar == (-1)) avatarSprite.spriteName = "r"; else avatarSprite.spriteName = Boo.Lang.Runtime.RuntimeServices.op_Addition("0", dt.avatar + 1);
        // The time needs at least 16 characters with dash separators: the date shows as its first
        // ten characters with slashes and the clock as the five characters from index 11 with
        // colons, and shorter strings make Substring throw.
        string t1 = dt.time.Replace("-", "/");
        string t2 = dt.time.Replace("-", ":");
            timeStr.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(t1.Substring(0, 10), "  "), t2.Substring(11, 5));
        // [ffff00] starts yellow text in NGUI markup and [-] returns to the previous color.
        nameLabel.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.name);
        // For donations, a value1 containing gem loses its first three characters and any other
        // loses its first five, and the rest is placed in yellow into {1} of the matching
        // localized text.
        if (dt.code == "alms") {
            if (dt.value1.Contains("gem")) message.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.name), "[-]"), LocLang.GetLocString("yao_juanXianG").Replace("{1}", Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.value1.Substring(3)), "[-]"))); else message.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.name), "[-]"), LocLang.GetLocString("yao_juanXianM").Replace("{1}", Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.value1.Substring(5)), "[-]")));
        } else if (dt.code == "supply") {
            // The supply, join, quit, kick, vchief, a and impeach codes append a fixed localized
            // phrase after the yellow name.
            message.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.name), "[-]"), LocLang.GetLocString("yao_lingBuJi"));
        } else if (dt.code == "join") {
            message.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.name), "[-]"), LocLang.GetLocString("yao_jiaRu"));
        } else if (dt.code == "quit") {
            message.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.name), "[-]"), LocLang.GetLocString("yao_liKai"));
        } else if (dt.code == "kick") {
            message.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.name), "[-]"), LocLang.GetLocString("yao_tiChu"));
        } else if (dt.code == "vchief") {
            message.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.name), "[-]"), LocLang.GetLocString("yao_renFu"));
        } else if (dt.code == "a") {
            message.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.name), "[-]"), LocLang.GetLocString("yao_cheXiao"));
        } else if (dt.code == "impeach") {
            message.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.name), "[-]"), LocLang.GetLocString("yao_tanHe"));
        } else if (dt.code == "a") {
            message.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.name), "[-]"), LocLang.GetLocString("yao_touZi_qian").Replace("{1}", dt.value1).Replace("{2}", dt.value2));
        } else if (dt.code == "invest") {
            // Investments drop the first character of value1 and choose the localized text by
            // whether value1 contains g, with value2 filling {2}.
            if (dt.value1.Contains("g")) message.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.name), "[-]"), LocLang.GetLocString("yao_touZi_bao").Replace("{1}", Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.value1.Substring(1)), "[-]")).Replace("{2}", Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.value2), "[-]"))); else message.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.name), "[-]"), LocLang.GetLocString("yao_touZi_qian").Replace("{1}", Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.value1.Substring(1)), "[-]")).Replace("{2}", Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.value2), "[-]")));
        } else if (dt.code == "city") {
            // City entries show no player name, only value1 in {1}, and any unlisted code leaves
            // the message unchanged.
            message.text = LocLang.GetLocString("yao_zhanLing").Replace("{1}", Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[ffff00]", dt.value1), "[-]"));
        }
        // Removing the dashes must leave only digits, or long.Parse throws; subtracting from
        // 99999999999999 and padding to 14 digits gives later times smaller names, so a value of
        // 12 becomes 99999999999987.
        this.gameObject.name = (99999999999999L - long.Parse(dt.time.Replace("-", string.Empty))).ToString("00000000000000");
    }
    public virtual void Main () {}
}
