/*
 * Every frame copies PlayerUnionData's playerUnionAnnc string into the label.
 */
using System;
using UnityEngine;

[Serializable]
public class UnionAnncDisplayer : MonoBehaviour
{
	public UILabel myLabel;
	
	public UnionAnncDisplayer () {}
	
	public virtual void Awake ()
	{
	}
	
	public virtual void Start ()
	{
		
	}
	
	public virtual void Update ()
	{
		myLabel.text = PlayerUnionData.singleTon.playerUnionAnnc;
	}
}
