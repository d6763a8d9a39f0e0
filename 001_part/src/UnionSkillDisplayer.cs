/*
 * Shows one guild tech entry: Start looks up its UnionSupportData by myKey in SupportManager and
 * sets the icon, then Reflesh writes the name, level, power, cost and progress labels from that
 * data. UnionSkillUIManager calls Reflesh on its displayers after new data arrives, and a click
 * hands this tech to its InverseSkill.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;


[Serializable]
public class UnionSkillDisplayer : MonoBehaviour
{
	public string myKey;

	public UnionSupportData mySkill;

	public UITexture myIcon;

	public UILabel mySkillNameLabel;

	public UILabel mySkillInfoLabel;

	public UILabel mySkillCostLabel;

	public UILabel mySkillTimeLabel;

	public UILabel myUpgButtonLabel;

	public GameObject myUpgradeButton;

	public UILabel myCdButtonLabel;

	public GameObject myCdButton;

	public virtual void Start()
	{
		mySkill = SupportManager.singleTon.unionSupportDic[myKey];
		myIcon.material.mainTexture = mySkill.icon;
		Reflesh();
	}

	public virtual void Reflesh()
	{
		mySkillNameLabel.text = LocLang.GetLocString(RuntimeServices.op_Addition("UnionTechName_", mySkill.key));
		// The top level is moneyCost.Length - 1; with six costs, a tech at level 3 shows "3/5",
		// and level 0 is shown as locked.
		if (mySkill.curLevel == 0)
		{
			mySkillNameLabel.text = RuntimeServices.op_Addition(mySkillNameLabel.text, RuntimeServices.op_Addition(" ", LocLang.GetLocString("Skill_Locked")));
			mySkillInfoLabel.text = RuntimeServices.op_Addition(LocLang.GetLocString("UnionTech_Info"), "\n");
			mySkillInfoLabel.text = RuntimeServices.op_Addition(mySkillInfoLabel.text, LocLang.GetLocString("Skill_Locked"));
		}
		else
		{
			mySkillNameLabel.text = RuntimeServices.op_Addition(mySkillNameLabel.text, RuntimeServices.op_Addition(" ", LocLang.GetLocString("Skill_Level")));
			mySkillNameLabel.text = RuntimeServices.op_Addition(mySkillNameLabel.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition((object)mySkill.curLevel, "/"), (object)(mySkill.moneyCost.Length - 1)));
			mySkillInfoLabel.text = RuntimeServices.op_Addition(LocLang.GetLocString("UnionTech_Info"), "\n");
			mySkillInfoLabel.text = RuntimeServices.op_Addition(mySkillInfoLabel.text, mySkill.GetPower());
			// Below the top level, the next level's power is appended inside NGUI green colour
			// tags.
			if (mySkill.curLevel < mySkill.moneyCost.Length - 1)
			{
				mySkillInfoLabel.text = RuntimeServices.op_Addition(mySkillInfoLabel.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(" [00ff00]→ ", mySkill.GetPower(mySkill.curLevel + 1)), "[-]"));
			}
		}
		// At the top level, cost and progress show the max text and a dash. Otherwise the cost is
		// moneyCost at the current level, so a locked tech at level 0 shows moneyCost[0].
		if (mySkill.curLevel >= mySkill.moneyCost.Length - 1)
		{
			mySkillCostLabel.text = RuntimeServices.op_Addition(LocLang.GetLocString("UnionTech_Cost"), "\n");
			mySkillCostLabel.text = RuntimeServices.op_Addition(mySkillCostLabel.text, LocLang.GetLocString("Skill_LevelMax"));
			mySkillTimeLabel.text = RuntimeServices.op_Addition(LocLang.GetLocString("UnionTech_Progress"), "\n-");
		}
		else
		{
			mySkillCostLabel.text = RuntimeServices.op_Addition(LocLang.GetLocString("UnionTech_Cost"), "\n");
			mySkillCostLabel.text = RuntimeServices.op_Addition(mySkillCostLabel.text, (object)mySkill.moneyCost[mySkill.curLevel]);
			mySkillTimeLabel.text = RuntimeServices.op_Addition(LocLang.GetLocString("UnionTech_Progress"), "\n");
			mySkillTimeLabel.text = RuntimeServices.op_Addition(mySkillTimeLabel.text, mySkill.GetCurExpRate());
		}
	}

	public virtual void OnClick()
	{
		UnionSkillUIManager.singleTon.InverseSkill(mySkill);
	}

	public virtual void Main()
	{
	}
}
