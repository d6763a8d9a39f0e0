/*
 * Shows one campaign's name, occupation progress and daily incomes, names its transform for
 * ordering, and sends clicks to LevelSelectManager. When isNull is set, only the name and
 * transform name are filled and clicks are ignored.
 */
using UnityEngine;

[System.Serializable]
public class CampDisplayer : MonoBehaviour {

public Transform myTF;
public CampainData myCamp;
public UILabel nameLabel;
public UILabel occupyLabel;
public UILabel attackCostLabel;
public UILabel incomeLabel;

public TurtPosReporter myReporter;

public bool isNull;

public static string CSLocked = "Locked{l}未解锁";
public static string CSOccupy = "Occupy: {l}占有度: ";
public static string CSMoneyIncome = "Tax/D{l}日税收";
public static string CSFuelIncome = "Fuel/D{l}日产油";

	public void Inti(CampainData camp) {
		
		
		myCamp = camp;
		nameLabel.text = camp.GetCampName();
						// 999 minus the index, padded to three digits, makes index 0 "999" and
						// index 1 "998", so name order reverses campaign order.
						myTF.name = (999 - camp.thisCampIndex).ToString("000");
		if(isNull)return;
			
			occupyLabel.text = camp.thisCampCurProgress+"/"+camp.thisCampTotalProgress;
			
			// attackCostLabel shows the money income, not an attack cost.
			attackCostLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSMoneyIncome) +"\n"+ camp.thisCampCurMoneyIncome;
			incomeLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSFuelIncome) +"\n"+ camp.thisCampCurFuelIncome;
			
			
			// Only the first campaign gets the tutorial reporter, which is given four progress
			// keys.
			if(camp.thisCampIndex == 0)
			{
				myReporter.enabled = true;
				myReporter.myMulitIndex = new string[]{"FirstBattle_2","BattleAg_SelectCamp","BattleAgAg_SelectCamp","BattleAgAgAg_SelectCamp"};
			}
	}
	public void OnClick()
	{
		if(isNull)return;
		LevelSelectManager.singleTon.SelectCamp(myCamp);
	}
}
