/*
 * Fills one report row from a ReportItem. Inti looks up the title, button and content keys through
 * LocLang and puts each parameter list into numbered placeholders in the content text. It then
 * labels the report date relative to today and enlarges the background, collider and button when
 * the text runs tall. GoGet passes the stored item to ReportUIManager's GotoScene coroutine, so it
 * relies on Inti having run. All placeholder loops share the static counter i and the string
 * tempStr, so every row uses the same two fields.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ReportUIItem : MonoBehaviour
{
    /// <summary>
    /// Stored by Inti and handed to GotoScene by GoGet; it stays null if Inti never ran.
    /// </summary>
    public ReportItem myItem;

    public UILabel timeLabel;

    public UILabel titleLabel;

    public UILabel contentLabel;

    public UILabel buttonLabel;

    public BoxCollider myCol;

    public Transform myBut;

    public Transform myBg;

    [NonSerialized]
    public static int i;

    [NonSerialized]
    public static string tempStr;

    public virtual void Update()
    {
    }

    public virtual void Inti(ReportItem item)
    {
        myItem = item;
        titleLabel.text = LocLang.GetLocString(item.titleKey);
        buttonLabel.text = LocLang.GetLocString(item.buttonKey);
        string tempString = LocLang.GetLocString(item.contentKey);
        if (item.playerNameList != null)
        {
            // A placeholder name is the prefix plus the zero-based index: a two-name list replaces
            // {player0} and {player1}. A placeholder with no matching element stays in the text
            // unchanged.
            for (i = 0; i < item.playerNameList.length; i++)
            {
                tempString = tempString.Replace("{player" + i + "}", item.playerNameList[i] as string);
            }
        }

        if (item.equipIdList != null)
        {
            {
                AdvanceEquipData tempEquip = null;
                for (i = 0; i < item.equipIdList.length; i++)
                {
                    // Equipment ids resolve through RandomEquipManager.singleTon.advanceDatasDic.
                    // The name is preceded by the equipment's colour string and closed with [-].
                    tempEquip = RandomEquipManager.singleTon.advanceDatasDic[item.equipIdList[i] as string];
                    tempStr = tempEquip.GetName();
                    tempStr = tempEquip.GetColorStr() + tempStr + "[-]";
                    tempString = tempString.Replace("{equip" + i + "}", tempStr);
                }
            }
        }

        if (item.unionNameList != null)
        {
            for (i = 0; i < item.unionNameList.length; i++)
            {
                tempString = tempString.Replace("{union" + i + "}", item.unionNameList[i] as string);
            }
        }

        if (item.timeList != null)
        {
            for (i = 0; i < item.timeList.length; i++)
            {
                tempStr = item.timeList[i] as string;
                // Times must match yyyy-MM-dd-HH-mm-ss exactly. Each time is written twice: the
                // localised short format fills {stimeN} and the localised long format fills
                // {ltimeN}.
                DateTime tempDateTime = DateTime.ParseExact(tempStr, "yyyy-MM-dd-HH-mm-ss", null);
                tempStr = tempDateTime.ToString(LocLang.GetLocString("Report_TimeFormatShort"));
                string tempStr2 = tempDateTime.ToString(LocLang.GetLocString("Report_TimeFormatLong"));
                tempString = tempString.Replace("{stime" + i + "}", tempStr);
                tempString = tempString.Replace("{ltime" + i + "}", tempStr2);
            }
        }

        if (item.numberList != null)
        {
            for (i = 0; i < item.numberList.length; i++)
            {
                tempString = tempString.Replace("{num" + i + "}", item.numberList[i] as string);
            }
        }

        if (item.moneyList != null)
        {
            for (i = 0; i < item.moneyList.length; i++)
            {
                tempString = tempString.Replace("{money" + i + "}", item.moneyList[i] as string);
            }
        }

        if (item.gemList != null)
        {
            for (i = 0; i < item.gemList.length; i++)
            {
                tempString = tempString.Replace("{gem" + i + "}", item.gemList[i] as string);
            }
        }

        if (item.badgeList != null)
        {
            for (i = 0; i < item.badgeList.length; i++)
            {
                tempString = tempString.Replace("{badge" + i + "}", item.badgeList[i] as string);
            }
        }

        if (item.expList != null)
        {
            for (i = 0; i < item.expList.length; i++)
            {
                tempString = tempString.Replace("{exp" + i + "}", item.expList[i] as string);
            }
        }

        if (item.spList != null)
        {
            for (i = 0; i < item.spList.length; i++)
            {
                // Here sp values fill {energyN} and bp values below fill {benergyN}, not
                // placeholders named after the fields.
                tempString = tempString.Replace("{energy" + i + "}", item.spList[i] as string);
            }
        }

        if (item.bpList != null)
        {
            for (i = 0; i < item.bpList.length; i++)
            {
                tempString = tempString.Replace("{benergy" + i + "}", item.bpList[i] as string);
            }
        }

        if (item.shardIdList != null)
        {
            {
                AdvanceEquipData tempEquip = null;
                for (i = 0; i < item.shardIdList.length; i++)
                {
                    tempEquip = RandomEquipManager.singleTon.advanceDatasDic[item.shardIdList[i] as string];
                    tempStr = tempEquip.GetName();
                    // The shard name is first put into the localised Report_ShardOf text at its
                    // {meow} placeholder, then coloured the same way as equipment.
                    tempStr = LocLang.GetLocString("Report_ShardOf").Replace("{meow}", tempStr);
                    tempStr = tempEquip.GetColorStr() + tempStr + "[-]";
                    tempString = tempString.Replace("{shard" + i + "}", tempStr);
                }
            }
        }

        if (item.itemIdList != null)
        {
            {
                ConsumeItem tempConItem = null;
                for (i = 0; i < item.itemIdList.length; i++)
                {
                    // Consumable ids resolve through ItemManager.singleTon.myItemDic and are
                    // inserted without colour.
                    tempConItem = ItemManager.singleTon.myItemDic[item.itemIdList[i] as string];
                    tempStr = tempConItem.GetName();
                    tempString = tempString.Replace("{item" + i + "}", tempStr);
                }
            }
        }

        contentLabel.text = tempString;
        {
            // Both dates are reduced to midnight by formatting to yyyy-MM-dd and parsing back, so
            // the difference counts calendar days: a report from 23:50 yesterday, read at 00:10
            // today, gives dis 1.
            DateTime today = DateTime.ParseExact(Timer.serverTimeToLocalTime.ToString("yyyy-MM-dd"), "yyyy-MM-dd", null);
            DateTime that = DateTime.ParseExact(item.date, "yyyy-MM-dd-HH-mm-ss", null);
            that = DateTime.ParseExact(that.ToString("yyyy-MM-dd"), "yyyy-MM-dd", null);
            double dis = (today - that).TotalDays;
            // Zero or less, as for a report dated later than today, reads as today, and exactly 1
            // reads as yesterday. Larger values fill {num} in Report_TimeLongAgo, so 3 days puts 3
            // there.
            if (dis <= 0)
            {
                timeLabel.text = LocLang.GetLocString("Report_TimeToday");
            }
            else
            {
                if (dis <= 1)
                {
                    timeLabel.text = LocLang.GetLocString("Report_TimeYesterday");
                }
                else
                {
                    timeLabel.text = LocLang.GetLocString("Report_TimeLongAgo").Replace("{num}", dis.ToString());
                }
            }
        }
        gameObject.name = string.Empty + item.index;
        // Each unit of relativeSize.y above 2 adds 18 to the background and collider heights and
        // moves the collider centre and the button down by 9, half that growth. For example, 3.5
        // gives disY 1.5: heights grow by 27 and both shift down by 13.5.
        if (contentLabel.relativeSize.y > 2)
        {
            float disY = contentLabel.relativeSize.y - 2;
            {
                float temp0 = myBg.transform.localScale.y + (18) * disY;
                Vector3 temp1 = myBg.transform.localScale;
                temp1.y = temp0;
                myBg.transform.localScale = temp1;
            }

            {
                float temp2 = myCol.size.y + (18) * disY;
                Vector3 temp3 = myCol.size;
                temp3.y = temp2;
                myCol.size = temp3;
            }

            {
                float temp4 = myCol.center.y - (9) * disY;
                Vector3 temp5 = myCol.center;
                temp5.y = temp4;
                myCol.center = temp5;
            }

            {
                float temp6 = myBut.localPosition.y - (9) * disY;
                Vector3 temp7 = myBut.localPosition;
                temp7.y = temp6;
                myBut.localPosition = temp7;
            }
        }
    }

    public virtual void GoGet()
    {
        // Starts the coroutine on this row, so it runs only while this row's object is active.
        StartCoroutine_Auto(ReportUIManager.singleTon.GotoScene(myItem));
    }

    public virtual void Main()
    {
    }
}
