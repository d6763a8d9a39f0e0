/*
 * Each frame writes the time left until the next energy point to the label as minutes:seconds, and
 * shows 00:00 when that time is above 3000.
 */
using UnityEngine;

[System.Serializable]
public class EnergyCountDown : MonoBehaviour {
    public UILabel myLabel;

    [System.NonSerialized]
    public static int i;
    [System.NonSerialized]
    public static int j;
	
	public  void Update() {
		//do count down
		
		//enough time to show next energy
		if(Timer.singleTon.timeToNextEnergyPoint <= 3000) {
			// Example: 61 gives i = 1 and j = 1, which shows as "1:01".
			i =  (int)(Timer.singleTon.timeToNextEnergyPoint/ 60);
			j = (int)(Timer.singleTon.timeToNextEnergyPoint% 60); 
			
			myLabel.text = ""+i+":" + j.ToString("00");
		}else{
			myLabel.text = "00:00";
		}
	}
}
