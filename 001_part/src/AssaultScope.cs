/*
 * Moves one scope picture toward whatever transform last called Call, and hides the picture once
 * calls stop. Call resets a two-frame countdown, and LateUpdate eases toward the target while
 * counting down. The picture therefore stays shown only while Call keeps arriving every frame,
 * since an Update call lands before each LateUpdate.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class AssaultScope:MonoBehaviour
{
	public static AssaultScope singleTon;
	public static Transform target;
	
	public Transform myTF;
	public UITexture myPic;
	
	public static int myCountDown;
	
	public void Awake ()
	{
		singleTon = this;
		myTF = transform;
		myCountDown = -1;
	}
	
	public void Start ()
	{
	}
	
	public void LateUpdate ()
	{
		if(target)
		{
			if(!target.gameObject.activeSelf)
			{
				return ;
			}
		}
		else
		{
			return ;
		}
		if(myCountDown>0)
		{
			myCountDown --;
			myTF.position=new Vector3(Mathf.Lerp(myTF.position.x,target.position.x,5*Time.deltaTime),Mathf.Lerp(myTF.position.y,target.position.y,5*Time.deltaTime),myTF.position.z);
		}
		else
		{
			myPic.enabled=false;
		}
	}
	
	public static void Call (Transform tf)
	{
		myCountDown = 2;
		target = tf;
		// Snapping happens only when the picture was hidden, so a new lock appears on the target
		// instead of sliding in.
		if(singleTon && !singleTon.myPic.enabled)
		{
			singleTon.myTF.position = new Vector3(target.position.x,target.position.y,singleTon.myTF.position.z);
			singleTon.myPic.enabled=true;
		}
	}
	
	public void Main ()
	{
	}
}
