/*
 * Keeps a label's width, relativeSize.x times its scale, within myMaxSize by shrinking its uniform
 * scale. With relativeSize.x 10, mySize.x 2 and myMaxSize 15, the scale becomes 1.5 instead of 2.
 * ReSize runs each frame only when alwaysCheck is set.
 */
using System;
using UnityEngine;
[Serializable]
public class AutoSinkFixer : MonoBehaviour
{
	public Transform myTF;
	public UILabel myLabel;
	public Vector2 mySize;
	public float myMaxSize;
	public bool alwaysCheck;
	public virtual void Awake()
	{
		if (!(myTF!=null)) myTF = transform;
		if (!(myLabel!=null)) myLabel = (UILabel) (this.GetComponent(typeof(UILabel)));
	}
	public virtual void Update()
	{
		if (alwaysCheck) this.ReSize();
	}
	public virtual void ReSize()
	{
		if ((this.myLabel.relativeSize.x*mySize.x > myMaxSize))
		{
			float a = myMaxSize/myLabel.relativeSize.x;
			myTF.localScale = new Vector3(a, a, (float)(1));
		}
else 
		{
			myTF.localScale = new Vector3(mySize.x, mySize.x, (float)(1));
		}
	}
}
