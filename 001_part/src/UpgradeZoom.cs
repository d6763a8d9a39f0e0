/*
 * Bobs the object up and down around its starting local y while zoomType is 0.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class UpgradeZoom:MonoBehaviour
{
	public int zoomType = 0;
	public float zoomRange = 0.1f;
	public float zoomSpeed = 10;
	
	private Transform myTF;
	
	private float posY;
	private float scalY;
	
	public void Awake ()
	{
		myTF = gameObject.transform;
		posY = myTF.localPosition.y;
		scalY = myTF.localScale.y;
	}
	
	public void Update ()
	{
		// The offset is scalY*zoomRange*sin(t*zoomSpeed). With scale 1 and the defaults, it swings
		// ±0.1 with a period of about 0.63 seconds.
		if(zoomType==0)
			myTF.localPosition = new Vector3(myTF.localPosition.x,posY + scalY * zoomRange * Mathf.Sin(Time.timeSinceLevelLoad*zoomSpeed),myTF.localPosition.z);
	}
	
	public void Main ()
	{
	}
}
