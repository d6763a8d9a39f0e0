using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class BadgeDisplayer : MonoBehaviour
{
	public UILabel myTextMesh;
	
	// Use this for initialization
	public virtual void  Start (){
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		// The label is rewritten every frame from the player's badge count, so it never needs a
		// refresh call when the count changes.
		myTextMesh.text = string.Empty + PlayerData.singleTon.playerBadge;
	}
	
	public virtual void  Main (){}
}
