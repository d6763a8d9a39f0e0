/*
 * Each frame, sets this object's x scale from the label's width: the label's x scale times its
 * relative width times mul, plus std.
 */
using UnityEngine;

[System.Serializable]
public class ScaleForUIText : MonoBehaviour 
{
	public UILabel myLabel;
	public Transform myTF;
	public Transform textTF;
	public float std;
	public float mul=1;

	public void Awake () 
	{
		myTF=transform;
		textTF=myLabel.transform;
		// Example: label x scale 20, relative width 3, mul 1 and std 10 give an x scale of 70.
		float foo=(textTF.localScale.x*myLabel.relativeSize.x*mul)+std;
		Vector3 tempV3=myTF.localScale;
		tempV3.x=foo;
		myTF.localScale=tempV3;
	}

	public void Update () 
	{
		float foo=(textTF.localScale.x*myLabel.relativeSize.x*mul)+std;
		Vector3 tempV3=myTF.localScale;
		tempV3.x=foo;
		myTF.localScale=tempV3;
	}
}
