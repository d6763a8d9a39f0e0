/*
 * Holds one scrolling headline message, built from a JSON object and turned into display text.
 * Inti keeps the raw message for "sys" messages and otherwise reads a nickname and an equipment
 * item. GetFinalText then fills a localized template from those values.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HeadTextData
{
    public string type;
    public string name;
    public string myStr;
    public EquipInstance item;

    public static string tempStr;

    public virtual void Inti(Hashtable data)
    {
        type = data["type"] as string;
        if (type == "sys")
            myStr = data["msg"] as string;
        else if (type == "evo" || string.IsNullOrEmpty("part") == false)
        {
            try
            {
                item = new EquipInstance();
                name = (data["msg"] as Hashtable)["nickname"] as string;
                item.IntiDataFromWeb("display", (data["msg"] as Hashtable)["part"] as Hashtable);
            }
            catch (System.Exception e)
            {
                if (type == "sys")
                    myStr = string.Empty; ;

                Debug.Log("跑马灯信息错误");
            }
        }
    }

    /// <summary>
    /// Builds the text in the static tempStr, which all instances share, and returns it. An empty
    /// type uses the default string, "sys" returns the stored message, and other types use the
    /// "HeadText_" + type template with {name} and {part} filled in.
    /// </summary>
    public virtual string GetFinalText()
    {
        if (string.IsNullOrEmpty(type))
            tempStr = LocLang.GetLocString("HeadText_Default");
        else if(type == "sys")
        {
            tempStr = myStr;
        }
        else
        {
			
            tempStr = LocLang.GetLocString("HeadText_" + type);
            tempStr = tempStr.Replace("{name}", name);
            tempStr = tempStr.Replace("{part}", item.RefleshNguiColorName());
        }

        return tempStr;
    }
}
