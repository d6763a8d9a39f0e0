/*
 * Each frame, writes the union name to the label and appends "(LvN)" when needLevel is set and the
 * level is positive.
 */
using UnityEngine;


public class UnionNameDisplayer : MonoBehaviour {

	public UILabel myLabel;
	public bool needLevel = false;

	// Update is called once per frame
	void Update () {
		myLabel.text = PlayerUnionData.singleTon.playerUnionName;
		if(needLevel && PlayerUnionData.singleTon.playerUnionLevel>0)
			myLabel.text += "(Lv"+PlayerUnionData.singleTon.playerUnionLevel+")";
	}
}
