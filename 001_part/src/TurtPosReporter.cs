/*
 * Ties a scene object to a TurtManager index. On start, on level load and on enable, it first
 * takes the first entry of myMulitIndex that CheckIndexOutOfDate does not flag. If the resulting
 * myIndex is out of date, the component removes itself unless dontDestroy is set. Each frame it
 * reports itself to the manager and uses the answer to gate a drag panel and helper objects. A
 * click can report the index as complete.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class TurtPosReporter : MonoBehaviour
{
	public string myIndex;
	public string[] myMulitIndex;
	public Transform myTF;
	public Vector2 posOffset;
	public Camera haveAnotherCam;
	public float TurtZoneWidth = 100f;
	public float TurtZoneHeight = 100f;
	public Transform advPosLeftUp;
	public Transform advPosRightDown;
	public bool isAlsoFinishMessger = true;
	public UIDragPanelContents needDisableDragger;
	public GameObject[] helpObjs;
	public bool dontDestroy;
	public bool debug;
	/// <summary>
	/// These statics are shared by every instance as a loop counter and a result holder; each use
	/// sets them before reading.
	/// </summary>
	[NonSerialized]
	public static int i = 0;
	[NonSerialized]
	public static bool bol = false;
	
	public TurtPosReporter () {}
	
	public virtual void Start ()
	{
		if (!myTF)
		{
			myTF = transform;
		}
		CheckMulitTurt();
		if(debug)
		Debug.Log(TurtManager.singleTon.GetCurProgress() + " vs " + myIndex);
		
		if (TurtManager.singleTon.CheckIndexOutOfDate(myIndex))
		{
			if(debug)
			Debug.Log("kill");
			// Destroy(this) removes only this component, not its GameObject.
			if(!dontDestroy)
			Destroy(this);
		}
	}
	
	public virtual void OnLevelWasLoaded ()
	{
		CheckMulitTurt();
		if(debug)
		Debug.Log(TurtManager.singleTon.GetCurProgress() + " vs " + myIndex);
		
		if (TurtManager.singleTon.CheckIndexOutOfDate(myIndex))
		{
			if(debug)
			Debug.Log("kill");
			if(!dontDestroy)
			Destroy(this);
		}
	}
	
	public virtual void OnEnable ()
	{
		CheckMulitTurt();
		if(debug)
		Debug.Log(TurtManager.singleTon.GetCurProgress() + " vs " + myIndex);
		
		if (TurtManager.singleTon.CheckIndexOutOfDate(myIndex))
		{
			if(debug)
			Debug.Log("kill");
			if(!dontDestroy)
			Destroy(this);
		}
	}
	
	public virtual void Update ()
	{
		// ReportTurt's result both disables the drag panel and allows the helper objects, which
		// also need the player to be in control.
		bol = TurtManager.singleTon.ReportTurt(this);
		if (needDisableDragger)
		{
			needDisableDragger.enabled = !bol;
		}
		if (helpObjs.Length > 0)
		{
			i = 0;
			while (i < helpObjs.Length)
			{
				helpObjs[i].SetActive(bol && TurtManager.singleTon.playerControling);
				i++;
			}
		}
	}
	
	public virtual void CheckMulitTurt ()
	{
		// If every entry is out of date, or the array is empty, myIndex keeps its previous value.
		if (myMulitIndex.Length > 0)
		{
			i = 0;
			while (i < myMulitIndex.Length)
			{
				if (!TurtManager.singleTon.CheckIndexOutOfDate(myMulitIndex[i]))
				{
					myIndex = myMulitIndex[i];
					break;
				}
				i++;
			}
		}
	}
	
	public virtual void OnClick ()
	{
		if (isAlsoFinishMessger)
		{
			// The index sent is whatever myIndex holds now, which CheckMulitTurt may have
			// replaced.
			TurtManager.singleTon.ReportTurtComplete(myIndex);
		}
	}
}
