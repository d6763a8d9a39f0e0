/*
 * Makes a shadow copy of a TextMesh. Start clones it, wraps its text in a color tag (black by
 * default) and places it at posOffset from myTf, by default (2,-2,0.5). Update copies the current
 * text again and, when autoDestroy is set, removes this component after that single refresh.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class TextMeshShadow : MonoBehaviour
{
	public TextMeshShadow()
	{
		autoDestroy = true;
		posOffset = new Vector3(2, -2, 0.5f);
		myColor = "black";
	}
	
	public virtual void Start()
	{
		myNewTextMesh = ((TextMesh) (UnityEngine.Object.Instantiate(myTextMesh)));
		myNewTextMesh.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color=", myColor), ">"), myTextMesh.text), "</color>");
		// Parenting to myTf.parent first puts the offset in the same space as myTf's local
		// position. The clone is then moved under myTf while keeping its world placement.
		myNewTextMesh.transform.parent = myTf.parent;
		myNewTextMesh.transform.localScale = myTf.localScale;
		myNewTextMesh.transform.localPosition = myTf.localPosition + posOffset;
		myNewTextMesh.transform.parent = myTf;
		// The clone carries its own copy of this component, which would make another shadow if
		// left in place.
		TextMeshShadow copiedShadow = ((TextMeshShadow) (myNewTextMesh.GetComponent(typeof(TextMeshShadow))));
		if( copiedShadow )
		{
			UnityEngine.Object.Destroy(copiedShadow);
		}
	}
	
	public virtual void Update()
	{
		myNewTextMesh.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color=", myColor), ">"), myTextMesh.text), "</color>");
		if( autoDestroy )
		{
			UnityEngine.Object.Destroy(this);
		}
	}
	
	public Transform myTf;
	
	public TextMesh myTextMesh;
	
	public bool autoDestroy;
	
	public Vector3 posOffset;
	
	public string myColor;
	
	public TextMesh myNewTextMesh;
}
