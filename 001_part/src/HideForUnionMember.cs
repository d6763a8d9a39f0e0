/*
 * Shows the container only when the player's union office is in avalOffice. The check runs at
 * Start and again after each scene load, and an empty list always hides it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HideForUnionMember : MonoBehaviour {
	public List<string> avalOffice = new List<string>();
	public GameObject container;
	
	
	public  void Start() {
		if(avalOffice.Contains(PlayerUnionData.singleTon.playerUnionOffice)) {
			container.SetActive(true);
		}else{
			container.SetActive(false);
		}
	}
	
	public  void OnLevelWasLoaded() {
		if(avalOffice.Contains(PlayerUnionData.singleTon.playerUnionOffice)) {
			container.SetActive(true);
		}else{
			container.SetActive(false);
		}
	}
}
