/*
 * Holds one report message built from a raw record. The record gives a date and a message type,
 * which is looked up in ReportUIManager.msgDic for its title, text, button and scene keys. It also
 * gives optional parameter arrays that ReportUIItem later puts into numbered placeholders in the
 * text. Inti must run before the item is shown. When the message type is unknown, Inti only clears
 * isValid and leaves every other field as it was.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class ReportItem
{
    /// <summary>
    /// Set by Inti: true only when data[1] was found in ReportUIManager.msgDic.
    /// </summary>
    public bool isValid;

    public int index;

    public string date;

    public string titleKey;

    public string contentKey;

    public string buttonKey;

    public string gotoScene;

    /// <summary>
    /// These lists are read by position: ReportUIItem puts element N into the placeholder ending in
    /// N.
    /// </summary>
    public Array playerNameList;

    public Array equipIdList;

    public Array unionNameList;

    public Array timeList;

    public Array numberList;

    public Array moneyList;

    public Array gemList;

    public Array badgeList;

    public Array expList;

    public Array spList;

    public Array bpList;

    public Array shardIdList;

    public Array itemIdList;

    public Array uidList;

    /// <summary>
    /// Expects data[0] to be the date string, data[1] the message type key and data[2] a Hashtable
    /// of parameters. Each parameter key that is present copies its array into the matching list,
    /// and absent keys leave that list untouched, which is null on a fresh item.
    /// </summary>
    public virtual void Inti(Array data)
    {
        if (ReportUIManager.msgDic.ContainsKey(data[1] as string))
        {
            isValid = true;
            object temp = ReportUIManager.msgDic[data[1] as string];
            if (!(temp is Hashtable))
            {
                // An entry that is not already a Hashtable goes through the Boo runtime's Coerce
                // before the cast below.
                temp = Boo.Lang.Runtime.RuntimeServices.Coerce(temp, typeof(Hashtable));
            }

            Hashtable tempTable = (Hashtable)temp;
            titleKey = tempTable["title"] as string;
            contentKey = tempTable["text"] as string;
            buttonKey = tempTable["button"] as string;
            gotoScene = tempTable["scene"] as string;
            date = data[0] as string;
            // data[2] must be a Hashtable; otherwise paraTable is null and the first ContainsKey
            // call throws.
            Hashtable paraTable = data[2] as Hashtable;
            if (paraTable.ContainsKey("uname"))
            {
                playerNameList = paraTable["uname"] as Array;
            }

            if (paraTable.ContainsKey("gname"))
            {
                unionNameList = paraTable["gname"] as Array;
            }

            if (paraTable.ContainsKey("time"))
            {
                timeList = paraTable["time"] as Array;
            }

            if (paraTable.ContainsKey("num"))
            {
                numberList = paraTable["num"] as Array;
            }

            if (paraTable.ContainsKey("money"))
            {
                moneyList = paraTable["money"] as Array;
            }

            if (paraTable.ContainsKey("gem"))
            {
                gemList = paraTable["gem"] as Array;
            }

            if (paraTable.ContainsKey("badge"))
            {
                badgeList = paraTable["badge"] as Array;
            }

            if (paraTable.ContainsKey("exp"))
            {
                expList = paraTable["exp"] as Array;
            }

            if (paraTable.ContainsKey("sp"))
            {
                spList = paraTable["sp"] as Array;
            }

            if (paraTable.ContainsKey("bp"))
            {
                bpList = paraTable["bp"] as Array;
            }

            // Here the record's key names differ from the field names: parts fills equipIdList,
            // chips fills shardIdList and props fills itemIdList.
            if (paraTable.ContainsKey("parts"))
            {
                equipIdList = paraTable["parts"] as Array;
            }

            if (paraTable.ContainsKey("chips"))
            {
                shardIdList = paraTable["chips"] as Array;
            }

            if (paraTable.ContainsKey("props"))
            {
                itemIdList = paraTable["props"] as Array;
            }

            if (paraTable.ContainsKey("uid"))
            {
                uidList = paraTable["uid"] as Array;
            }
        }
        else
        {
            isValid = false;
        }
    }
}
