/*
 * On click, builds a one-phase test level whose only enemy deployment is a single boss entry, with
 * a tiny attack bonus and no energy cost. It stores that level in GlobalOption with difficulty 0
 * and a fixed mode code, then starts loading the MainGame scene through the loader singleton's
 * coroutine.
 */
using UnityEngine;

[System.Serializable]
public class BossFightTest : MonoBehaviour {

	void Start () {
	}

	public virtual void OnClick (){

		LevelData tempData = new LevelData();
		
		tempData.levelLandType = 1;
		tempData.levelLandLength = 1.1f;
		tempData.enemyUnitLevel = 1;

		tempData.enemyBuildSpeedBonus = 1;
		tempData.enemyAttackBonus = 0.01f;
		tempData.enemyRangeBonus = 1;
		tempData.enemyHpBonus = 1;
		tempData.enemySpeedBonus = 1;
		tempData.enemyColor = Color.gray;
		tempData.enemyDepolyString = new string[1] {"BOSS-WBOSS01",};
		tempData.thisLevelTotalPhase = 1;
		tempData.levelEnergyCost = 0;
		tempData.theLevelBattleCountsRemain = 99;

		GlobalOption.selectedLevel = tempData;
		GlobalOption.selectedLevelDiffcult = 0;
		
		GlobalOption.gameMode = 13055;

		StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
	}
}
