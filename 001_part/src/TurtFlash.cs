/*
 * Pulses the sprite between 0.5 and 0.7 gray while TurtManager reports myTurtIndex as current
 * progress and playerControling is set, and otherwise holds 0.5. Color.Lerp clamps negative sine
 * values to 0.5.
 */
using UnityEngine;

using System;

[Serializable]public class TurtFlash : MonoBehaviour 
{	
	public String myTurtIndex;
	
	public Renderer mySprite;
	
	public virtual void Start () 
	{		
		if(TurtManager.singleTon.CheckIndexOutOfDate(myTurtIndex))
			Destroy(this);
	}
	
	public virtual void Update () 
	{				
		if(TurtManager.singleTon.GetCurProgress() == myTurtIndex 
		&& TurtManager.singleTon.playerControling)
		 mySprite.material.color = Color.Lerp( new Color(0.5f,0.5f,0.5f) ,new Color(0.7f,0.7f,0.7f),Mathf.Sin(Time.timeSinceLevelLoad*6) );
		else 
		 mySprite.material.color = new Color(0.5f,0.5f,0.5f);
	}
}
