/*
 * At start reads myData line by line and takes the text after " <=> " on each line as a unit
 * string. It fills "{lv}" with 1, builds and recounts the unit, and appends its battle rank to
 * battleRankList.
 */
using UnityEngine;

[System.Serializable]
public class TotalUnitPowerCal : MonoBehaviour {
	
	public TextAsset myData;
	public System.Collections.Generic.List<int> battleRankList = new System.Collections.Generic.List<int>();
	
	
	public UnitData tempUnit = new UnitData();
	
	public void Start (){
		
		GlobalOption.playerFaction = 99;
		
		string[] lineForSubString;
		string[] subString2;
		lineForSubString = System.Text.RegularExpressions.Regex.Split(myData.text, "\n" , System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		for( var i = 0 ; i < lineForSubString.Length ; i++ ){
			subString2 = System.Text.RegularExpressions.Regex.Split(lineForSubString[i], " <=> " , System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			// Lines without the separator, such as an empty last line, are skipped. When a line
			// has more than one separator, only the second piece is used.
			if( subString2.Length < 2 )	continue;

			subString2[1] = subString2[1].Replace( "{lv}" , "1" );
			// A fresh UnitData for each line keeps data from the previous unit out of this one.
			tempUnit = new UnitData();
			tempUnit.ImportUnitData( subString2[1] );
			tempUnit.ReCountUnitRawData();
			
			battleRankList.Add( tempUnit.CalBattleRank() );
		}		
	}
}
