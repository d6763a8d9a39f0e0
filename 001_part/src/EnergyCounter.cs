/*
 * Each frame shows current energy over its maximum, both rounded down, so 4.9 and 20 show as
 * "4/20".
 */
using UnityEngine;

[System.Serializable]
public class EnergyCounter : MonoBehaviour {
    public UILabel myLabel;

    [System.NonSerialized]
    public static float foo;
    [System.NonSerialized]
    public static float foo2;
	
	public  void Update() {
		foo = Mathf.Floor((float)PlayerData.singleTon.playerEnergy);
		foo2 = Mathf.Floor(PlayerData.singleTon.playerEnergyMax);
		
		myLabel.text = "" + foo+ "/" + foo2;
	}
}
