/*
 * Each frame shows current battle energy over its maximum, both rounded down, so 7.6 and 10 show
 * as "7/10".
 */
using UnityEngine;

[System.Serializable]
public class BattleEnergyCounter : MonoBehaviour {
    public UILabel myLabel;

    [System.NonSerialized]
    public static float foo;
    [System.NonSerialized]
    public static float foo2;
	
	public  void Update() {
		foo = Mathf.Floor((float)PlayerData.singleTon.playerBattleEnergy);
		foo2 = Mathf.Floor(PlayerData.singleTon.playerBattleEnergyMax);
		
		myLabel.text = "" + foo+ "/" + foo2;
	}
}
