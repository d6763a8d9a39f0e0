/*
 * Each frame stores in canDisplay the result of WarningManager.CheckWarning for checkWarning.
 */
using UnityEngine;

[System.Serializable]
public class WarningTest : MonoBehaviour {
	public string checkWarning;
	public bool canDisplay = false;
	public void Awake (){}
	
	public void Start (){}
	
	public void Update (){
		canDisplay = WarningManager.CheckWarning( checkWarning );
	}
}
