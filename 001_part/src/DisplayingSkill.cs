/*
 * Builds one skill row of the support screen from the shared SupportManager state for the slot at
 * myIndex. Reflesh must be called whenever that skill's level or data changes, since it rewrites
 * every label and the upgrade button from scratch. Update runs each frame and only toggles the
 * cooldown button from GetSkillCD. Clicks on the row go to SupportUIManager with the same index.
 */
using UnityEngine;

[System.Serializable]
public class DisplayingSkill : MonoBehaviour
{
	/// <summary>
	/// Index into every per-skill array of SupportManager (supportLevel, supportLevelMax,
	/// supportSpriteName, supportDatas), so it must be valid for all of them.
	/// </summary>
	public int myIndex;
	public bool isPassive;
	/// <summary>
	/// When set, GetPower is shown as a percentage, e.g. 0.25 becomes "25%"; otherwise it is
	/// rounded to a whole number.
	/// </summary>
	public bool displayRate = false;

	public UISprite myIcon;
	public UILabel mySkillNameLabel;
	public UILabel mySkillInfoLabel;
	public UILabel mySkillCostLabel;
	public UILabel mySkillTimeLabel;
	public UILabel myUpgButtonLabel;
	public GameObject myUpgradeButton;
	public UILabel myCdButtonLabel;
	public GameObject myCdButton;

	public virtual void Reflesh()
	{	
		// Level 0 means the skill is still locked, so the button offers unlocking rather than
		// upgrading.
		if(SupportManager.singleTon.supportLevel[myIndex] == 0)
		{
			myUpgButtonLabel.text = LocLang.GetLocString("Skill_UpgButtonLabelUlk");
		}
		else
		{
			myUpgButtonLabel.text = LocLang.GetLocString("Skill_UpgButtonLabelUpg");
		}
		
		myIcon.spriteName = SupportManager.singleTon.supportSpriteName[myIndex];
		mySkillNameLabel.text = (SupportManager.singleTon.GetName(myIndex));
		if(SupportManager.singleTon.supportLevel[myIndex] == 0)
		{
			mySkillNameLabel.text = mySkillNameLabel.text + " " + LocLang.GetLocString("Skill_Locked");
			mySkillInfoLabel.text = LocLang.GetLocString("Skill_PowerInfo" + myIndex) + "\n";
			mySkillInfoLabel.text = mySkillInfoLabel.text + LocLang.GetLocString("Skill_Locked");
			
		}
		else
		{	
			// For level 3 of 10 the name becomes the skill name, the level word, then "3/10".
			mySkillNameLabel.text = mySkillNameLabel.text + " " + LocLang.GetLocString("Skill_Level");
			mySkillNameLabel.text = mySkillNameLabel.text + SupportManager.singleTon.supportLevel[myIndex] + "/" + SupportManager.singleTon.supportLevelMax[myIndex];
			mySkillInfoLabel.text = LocLang.GetLocString("Skill_PowerInfo" + myIndex) + "\n";
			if(!displayRate)
			{
				mySkillInfoLabel.text = mySkillInfoLabel.text + (int)(Mathf.Round(SupportManager.singleTon.GetPower(myIndex)));
			}
			else
			{
				mySkillInfoLabel.text = mySkillInfoLabel.text + (int)(Mathf.Round(SupportManager.singleTon.GetPower(myIndex) * 100)) + "%";
			}

			// The next-level value from GetPower(myIndex, 1) is appended in a colour tag only
			// while another level exists.
			if(SupportManager.singleTon.supportLevel[myIndex] < SupportManager.singleTon.supportLevelMax[myIndex])
			{
				if(!displayRate)
				{
					mySkillInfoLabel.text = mySkillInfoLabel.text + " [00ff00]→ " + (int)(Mathf.Round(SupportManager.singleTon.GetPower(myIndex, 1))) + "[-]";
				}
				else
				{
					mySkillInfoLabel.text = mySkillInfoLabel.text + " [00ff00]→ " + (int)(Mathf.Round(SupportManager.singleTon.GetPower(myIndex, 1) * 100)) + "%[-]";
				}
			}
		}
		
		// At or above the maximum there is no further cost, so the cost and time show placeholders
		// and the upgrade button stops taking clicks.
		if(SupportManager.singleTon.supportLevel[myIndex] >= SupportManager.singleTon.supportLevelMax[myIndex])
		{
			mySkillCostLabel.text = LocLang.GetLocString("Skill_Cost") + "\n";
			mySkillCostLabel.text = mySkillCostLabel.text + LocLang.GetLocString("Skill_LevelMax");
			mySkillTimeLabel.text = LocLang.GetLocString("Skill_Time") + "\n" + "-";
			myUpgButtonLabel.color = Color.grey;
			myUpgButtonLabel.text = "MAX";
			myUpgradeButton.collider.enabled = false;
		}
		else
		{
			if(SupportManager.singleTon.supportLevel[myIndex] == 0)
			{
				mySkillCostLabel.text = LocLang.GetLocString("Skill_CostUlk") + "\n";
				mySkillTimeLabel.text = LocLang.GetLocString("Skill_TimeUlk") + "\n";
			}
			else
			{
				mySkillCostLabel.text = LocLang.GetLocString("Skill_Cost") + "\n";
				mySkillTimeLabel.text = LocLang.GetLocString("Skill_Time") + "\n";
			}
			
			// Cost and time arrays are indexed by the current level, so each needs at least
			// supportLevelMax entries; a gem cost above zero is shown in place of the money cost.
			if(SupportManager.singleTon.supportDatas[myIndex].gemCost[SupportManager.singleTon.supportLevel[myIndex]] > 0)
			{
				mySkillCostLabel.text = mySkillCostLabel.text + SupportManager.singleTon.supportDatas[myIndex].gemCost[SupportManager.singleTon.supportLevel[myIndex]];
			}
			else
			{
				mySkillCostLabel.text = mySkillCostLabel.text + SupportManager.singleTon.supportDatas[myIndex].moneyCost[SupportManager.singleTon.supportLevel[myIndex]];
			}
			
			mySkillTimeLabel.text = mySkillTimeLabel.text + GlobalFormulaForEquipSystem.floatToTime(SupportManager.singleTon.supportDatas[myIndex].upgradeCD[SupportManager.singleTon.supportLevel[myIndex]]);
			myUpgradeButton.SetActive(true);
		}
	}
	
	public virtual void Update()
	{
		if(myCdButtonLabel)
		{
			// A positive y component of GetSkillCD means the skill is still cooling down, so the
			// reload button is enabled; otherwise it is greyed out and unclickable.
			if(SupportManager.singleTon.GetSkillCD(myIndex).y > 0)
			{
				myCdButtonLabel.color = Color.white;
				myCdButtonLabel.text = LocLang.GetLocString("Skill_Reload");
				myCdButton.collider.enabled = true;
			}
			else
			{
				myCdButtonLabel.color = Color.grey;
				myCdButtonLabel.text = LocLang.GetLocString("Skill_ReadyDisplay");
				myCdButton.collider.enabled = false;
			}
		}
	}
	
	public virtual void OnClick()
	{	//点击skill选择去向解析
		SupportUIManager.singleTon.DisplayingClick(myIndex);
	}
}
