/*
 * Fills a label with the player's union name and role each time the object is enabled, or with a
 * fixed text when the union name is empty.
 */
using UnityEngine;
using System;

[Serializable]
public class GetUnionMemberType : MonoBehaviour {

	public UILabel unionMember;
	
	// Use this for initialization
	public virtual void Start () 
	{
	
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
	
	}
	
	public virtual void OnEnable()
	{
		if (PlayerUnionData.singleTon.playerUnionName == string.Empty)
		{
			unionMember.text = "未加入公会";
		}
		else
		{
			unionMember.text = PlayerUnionData.singleTon.playerUnionName + " ";
			// The office codes C, VC and MBER each append a role word; any other code leaves only
			// the name and a trailing space.
			if (PlayerUnionData.singleTon.playerUnionOffice == "C")
				unionMember.text += "会长";
			else if (PlayerUnionData.singleTon.playerUnionOffice == "VC")
				unionMember.text += "副会长";
			else if (PlayerUnionData.singleTon.playerUnionOffice == "MBER")
				unionMember.text += "会员";
		}
	}
}
