/*
 * On Awake, swaps local positions between this object and targetTF; if targetTF is unset, nothing
 * moves.
 */
using UnityEngine;

[System.Serializable]
public class AndroidButtonSwaper : MonoBehaviour {
	public Transform targetTF;
	
	public  void Awake() {
		if(targetTF) {
			Vector3 selfPosition = transform.localPosition;
			transform.localPosition = targetTF.transform.localPosition;
			targetTF.transform.localPosition = selfPosition;
		}
	}
}
