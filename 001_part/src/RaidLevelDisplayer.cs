/*
 * Shows one raid level as a list entry. Inti writes the name, cost, remaining attempts and
 * difficulty into labels and renames the GameObject, and OnClick hands the stored level to
 * RaidManager.singleTon.
 */
using UnityEngine;

[System.Serializable]
public class RaidLevelDisplayer : MonoBehaviour {
	public Transform myTF;
	RaidLevelData myLevel;
	
	static public string CSOccupyCost="Cost{l}消耗油料";
	static public string CSTimesLeft="Left{l}剩余次数";
	static public string CSTimesInfinity="Unlimited{l}无限";
	static public string CSDiffEasy=" Easy{l}初级";
	static public string CSDiffNoraml=" Normal{l}中级";
	static public string CSDiffHard=" Hard{l}高级";
	
	
	public UILabel nameLabel;
	public UILabel leftLabel;
	public UILabel costLabel;
	public UILabel diffLabel;
	
	public virtual void  Inti ( RaidLevelData level   ){
		myLevel=level;
		nameLabel.text=level.GetLevelName();
		// Unlike the other calls, this one passes the separator and the language index explicitly.
		costLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CSOccupyCost, "{l}", GlobalOption.langIndex)+"\n"+level.levelEnergyCost;
		leftLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CSTimesLeft)+"\n";
		// A count of -1 means unlimited attempts.
		if(level.theLevelBattleCountsRemain!=-1){
			leftLabel.text+=""+level.theLevelBattleCountsRemain;
		}else{
			leftLabel.text+=GlobalFormulaForEquipSystem.GetACutFormString(CSTimesInfinity);
		}
		
		// Difficulty values other than 1, 2 or 3 leave diffLabel with its previous text.
		if(level.myDiff==1){
			diffLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CSDiffEasy);
		}else if(level.myDiff==2){
			diffLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CSDiffNoraml);
		}else if(level.myDiff==3){
			diffLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CSDiffHard);
		}
		
		// Two-digit name of 99 minus difficulty: difficulty 1 gives "98" and 3 gives "96", so
		// harder levels get lower names.
		this.gameObject.name=(99-level.myDiff).ToString("00");
	}
	public virtual void  OnClick (){
		RaidManager.singleTon.SelectLevel(myLevel);
	}
	
	static public float foo;
	public virtual void  Main (){}
}
