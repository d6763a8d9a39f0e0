/*
 * Each frame, when the union level is at least 1, shows the member count against unionMemberMax
 * indexed by that level. Otherwise the label keeps its earlier text.
 */
using UnityEngine;


public class UnionMemberCountDisplayer : MonoBehaviour {
	
	public UILabel myLabel;
	
	// Update is called once per frame
	void Update () {
		if(PlayerUnionData.singleTon.playerUnionLevel>=1)
		{
			myLabel.text = LocLang.GetLocString("Union_NumberCount")+" ";
			myLabel.text += PlayerUnionData.singleTon.playerUnionMembersCount+"/"+PlayerUnionData.singleTon.unionMemberMax[PlayerUnionData.singleTon.playerUnionLevel];
		}
	}
}
