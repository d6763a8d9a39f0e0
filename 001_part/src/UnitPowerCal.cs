/*
 * At start builds the unit described by myUnitString at levels 1, 11 and 21 by replacing "{lv}",
 * and stores their battle ranks in myUnitPower, myUnitPower2 and myUnitPower3.
 */
using UnityEngine;

[System.Serializable]
public class UnitPowerCal : MonoBehaviour {
	
	public string myUnitString;
	public int myUnitPower;
	public int myUnitPower2;
	public int myUnitPower3;
	public void Start (){
		
		UnitData unitData = new UnitData();
		UnitData unitData2 = new UnitData();
		UnitData unitData3 = new UnitData();
		
		string tempStr = null;
		string tempStr2 = null;
		string tempStr3 = null;
		
		// For example, "{lv}" becomes "1", "11" and "21" in three separate copies, and
		// myUnitString itself is left unchanged.
		tempStr = myUnitString.Replace( "{lv}" , "1" );
		tempStr2 = myUnitString.Replace( "{lv}" , "11" );
		tempStr3 = myUnitString.Replace( "{lv}" , "21" );
		
		
		unitData.ImportUnitData( tempStr );
		unitData2.ImportUnitData( tempStr2 );
		unitData3.ImportUnitData( tempStr3 );

		// If the level 1 unit is invalid, no ranks are computed and myUnitString is overwritten
		// with a fixed message.
		if ( unitData.isValid ){
			
			// Only the level 1 unit is checked; CalBattleRank recounts each unit before rating it.
			unitData.ReCountUnitRawData();
			
			myUnitPower = unitData.CalBattleRank();
			myUnitPower2 = unitData2.CalBattleRank();
			myUnitPower3  = unitData3.CalBattleRank();
			
		}else{
			myUnitString = "无效子串";
			
		}
		
	}
}
