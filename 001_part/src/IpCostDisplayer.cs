/*
 * Rewrites a text mesh every frame with the player's unit cost against available industry points,
 * the battle score, or both. Update stores the units' total cost in i and the current points in j,
 * then picks a layout from the two flags. Each caption comes from an {l}-separated string passed
 * to GetACutFormString with the current language index. When neither flag is set, the points
 * layout is used.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class IpCostDisplayer : MonoBehaviour
{
    public IpCostDisplayer()
    {
        // The points layout is on by default; the battle score has to be switched on separately.
        this.displayIpCost = true;
    }
    [NonSerialized]
    public static string CSIpCost = "Industry Pts  {l}统率力  ";
    [NonSerialized]
    public static string CSBattleRank = "Battle Score  {l}战斗力  ";
    public TextMesh myTextMesh;
    public bool displayIpCost;
    public bool displayBattleRank;
    [NonSerialized]
    public static int i;
    [NonSerialized]
    public static int j;
    public virtual void Update()
    {
        IpCostDisplayer.i = PlayerData.singleTon.CountUnitsCost();
        IpCostDisplayer.j = PlayerData.singleTon.GetCurIp();
        if (this.displayIpCost && this.displayBattleRank)
        {
            this.myTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(IpCostDisplayer.CSIpCost, "{l}", GlobalOption.langIndex);
            // Within budget the figures read plainly, so cost 8 with 10 points gives 8/10. Over
            // budget only the cost is wrapped in a red rich-text tag, so cost 12 with 10 points
            // gives a red 12 followed by /10.
            if (IpCostDisplayer.i <= IpCostDisplayer.j)
                this.myTextMesh.text = RuntimeServices.op_Addition(this.myTextMesh.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, IpCostDisplayer.i), "/"), IpCostDisplayer.j));
            else
                this.myTextMesh.text = RuntimeServices.op_Addition(this.myTextMesh.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color=#ff0000ff>", IpCostDisplayer.i), "</color>/"), IpCostDisplayer.j));
            // Three spaces separate the points figure from the battle score caption.
            this.myTextMesh.text = RuntimeServices.op_Addition(this.myTextMesh.text, RuntimeServices.op_Addition("   ", GlobalFormulaForEquipSystem.GetACutFormString(IpCostDisplayer.CSBattleRank, "{l}", GlobalOption.langIndex)));
            this.myTextMesh.text = RuntimeServices.op_Addition(this.myTextMesh.text, PlayerData.singleTon.CountBattleRank());
        }
        else if (this.displayBattleRank)
        {
            this.myTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(IpCostDisplayer.CSBattleRank, "{l}", GlobalOption.langIndex);
            this.myTextMesh.text = RuntimeServices.op_Addition(this.myTextMesh.text, PlayerData.singleTon.CountBattleRank());
        }
        else
        {
            this.myTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(IpCostDisplayer.CSIpCost, "{l}", GlobalOption.langIndex);
            if (IpCostDisplayer.i <= IpCostDisplayer.j)
                this.myTextMesh.text = RuntimeServices.op_Addition(this.myTextMesh.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, IpCostDisplayer.i), "/"), IpCostDisplayer.j));
            else
                this.myTextMesh.text = RuntimeServices.op_Addition(this.myTextMesh.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color=#ff0000ff>", IpCostDisplayer.i), "</color>/"), IpCostDisplayer.j));
        }
    }
    public virtual void Main() {}
}
