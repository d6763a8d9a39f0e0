/*
 * On click, passes the num value set in the inspector to daTing.dating.BuildValue.
 */
using UnityEngine;

[System.Serializable]
public class buildClickValue : MonoBehaviour {
	public int num;
	
	public virtual void OnClick(){
		daTing.dating.BuildValue(num);
	}
}
