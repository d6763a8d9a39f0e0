/*
 * Each frame writes the time left until the next battle energy point to the label as
 * minutes:seconds, and shows 00:00 when that time is above 3000.
 */
using UnityEngine;

[System.Serializable]
public class BattleEnergyCountDown : MonoBehaviour {
    public UILabel myLabel;

    [System.NonSerialized]
    public static int i;
    [System.NonSerialized]
    public static int j;
	
	public  void Update() {
		//do count down
		
		//enough time to show next energy
		if(Timer.singleTon.timeToNextBattleEnergyPoint <= 3000) {
			// Example: 125 gives i = 2 and j = 5, which shows as "2:05".
			i =  (int)(Timer.singleTon.timeToNextBattleEnergyPoint/ 60);
			j = (int)(Timer.singleTon.timeToNextBattleEnergyPoint% 60); 
			
			myLabel.text = ""+i+":" + j.ToString("00");
		}else{
			myLabel.text = "00:00";
		}
	}
}
