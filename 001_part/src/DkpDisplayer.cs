/*
 * Every frame rewrites the label with the localized "_Dkp" caption, a space, and the union's
 * current DKP value.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class DkpDisplayer : MonoBehaviour
{
	public UILabel myTextMesh;
	
	public DkpDisplayer () {}
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		myTextMesh.text = LocLang.GetLocString("_Dkp") + " " + PlayerUnionData.singleTon.playerUnionDkp;
	}
}
