/*
 * At Start, moves this object by moveAmount once if the player's union office is in avalOffice;
 * later changes of office are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MoveForUnionMember : MonoBehaviour {
	public List<string> avalOffice = new List<string>();
	public Vector3 moveAmount;
	
	
	public  void Start() {
		if(avalOffice.Contains(PlayerUnionData.singleTon.playerUnionOffice)) {
			transform.localPosition = transform.localPosition + moveAmount;
		}
	}
}
