/*
 * Drives one selectable car that slides right from a start point to endPoint and then returns to
 * the shared surplusCars pool. Init loads its data and picture and pools it, and Go moves it to a
 * chosen start point, unpools it and lets it move. Pressing it stores its uid in the shared
 * curPlsyerUid, which every car checks in Update to show its aiming mark.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class CarBtnPrefab:MonoBehaviour
{
	public static string curPlsyerUid=string.Empty;
	public static List<CarBtnPrefab> surplusCars = new List<CarBtnPrefab>();
	
	public Transform myTF;
	public UITexture carPic;
	public Texture[] carPics;
	public GameObject zhunXing;
	
	public Transform[] startPoint;
	public Transform endPoint;
	
	public int carLevel;
	
	private float moveSpeed = 0.1f;
	
	private string myUid;
	private bool canMove=false;
	
	private Hashtable myData;
	
	public void Start ()
	{
	}
	
	public void Init (Hashtable carData)
	{
		curPlsyerUid=string.Empty;
		if(myTF==null)
			myTF=this.gameObject.transform;
		myTF.position=startPoint[1].position;
		
		myData = carData;
		myUid = carData["uid"] as string;
		// rob_scale is parsed as an int and used straight as the index into carPics.
		carLevel = int.Parse(carData["rob_scale"] as string);
		
		carPic.material.mainTexture = carPics[carLevel];
		
		surplusCars.Add(this);
	}
	
	public void Update ()
	{
		if(curPlsyerUid==myUid)
		{
			zhunXing.SetActive(true);
		}
		else
		{
			zhunXing.SetActive(false);
		}
		
		// At endPoint the car goes back to startPoint[1] and the pool, and it waits there until Go
		// is called again.
		if(myTF.position.x >= endPoint.position.x)
		{
			myTF.position=startPoint[1].position;
			surplusCars.Add(this);
			canMove=false;
			//解除瞄准
			if(curPlsyerUid==myUid)
			{
				curPlsyerUid=string.Empty;
				zhunXing.SetActive(false);
				DartDeliveryManager.singleTon.JieBiaoXianShi(false);
			}
		}
		if(canMove)
		{
			myTF.position=new Vector3(myTF.position.x+Time.deltaTime*moveSpeed , myTF.position.y,myTF.position.z);
		}
	}
	
	public void Go (int posIndex)
	{
		if(myTF==null)
			myTF=this.gameObject.transform;
		myTF.position=startPoint[posIndex].position;
		surplusCars.Remove(this);
		canMove=true;
	}
	
	public void OnPress(bool isDown)
	{
		if(isDown)
		{
			curPlsyerUid=myUid;
			DartDeliveryManager.singleTon.SelectCar(myData);
			DartDeliveryManager.singleTon.JieBiaoXianShi(true);
		}
	}
	
	public void Main ()
	{
	}
}
