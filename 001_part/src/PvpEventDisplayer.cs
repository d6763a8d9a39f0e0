/*
 * Shows one PVP event entry: Inti stores the event data and fills the name and cost labels, Update
 * rewrites the status labels every frame against the manager's current score, and OnClick hands
 * the stored event to the manager singleton. Inti must run before Update or OnClick, because both
 * read the stored event.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class PvpEventDisplayer : MonoBehaviour
{
    public Transform myTF;

    /// <summary>
    /// Set only by Inti.
    /// </summary>
    PvpeventCampainData myevent;

    public UILabel nameLabel;

    public UILabel attackCostLabel;

    public UILabel incomeLabel;

    public UILabel enemyWaveLabel;

    public UILabel leftLabel;

    public UILabel infoTypeLabel;

    public UILabel escapeLabel;

    public UILabel myProgressLabel;

    public TurtPosReporter myReporter;

    public Transform[] startBg;

    public GameObject[] stars;

    public UIFilledSprite halfStar;

    [NonSerialized]
    public static string CSAccess = "Access{l}积分需求";

    [NonSerialized]
    public static string CSCoolDown = "CoolDown{l}冷却时间";

    [NonSerialized]
    public static float foo;

    public virtual void Update()
    {
        // The score check takes priority over the cool-down. For example, with accessSore 100 and
        // curScore 80 the requirement shows even when cd is positive.
        if (myevent.accessSore > PvpEventManager.curScore)
        {
            infoTypeLabel.text = "[808080]" + GlobalFormulaForEquipSystem.GetACutFormString(CSAccess);
            escapeLabel.text = "[808080]" + myevent.accessSore;
        }
        else
        {
            if (myevent.cd > 0)
            {
                infoTypeLabel.text = "[808080]" + GlobalFormulaForEquipSystem.GetACutFormString(CSCoolDown);
                escapeLabel.text = "[808080]" + myevent.ReturnTime();
            }
            else
            {
                // Ready state: no type text, and the time is shown without the gray color prefix.
                infoTypeLabel.text = string.Empty;
                escapeLabel.text = myevent.ReturnTime();
            }
        }
    }

    public virtual void Inti(PvpeventCampainData level)
    {
        myevent = level;
        nameLabel.text = myevent.GetCampName();
        attackCostLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(myevent.eventInfo);
        // The GameObject is renamed to the event key.
        gameObject.name = myevent.myKey;
    }

    public virtual void OnClick()
    {
        PvpEventManager.singleTon.SelectLevel(myevent);
    }

    public virtual void Main()
    {
    }

    public PvpEventDisplayer()
    {
    }
}
