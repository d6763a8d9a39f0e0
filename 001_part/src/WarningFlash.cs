/*
 * While myWarningTag.boo is set, pulses the sprite gray unless TurtManager.displaying holds it at
 * 0.5. When boo is clear, the color is left unchanged.
 */
using UnityEngine;

using System;

[Serializable]public class WarningFlash : MonoBehaviour 
{		
	public WarningIndicator myWarningTag;
	
	public Renderer mySprite;
	
	public virtual void Start () 
	{			
		
	}
	
	public virtual void Update () 
	{				
		if(myWarningTag.boo)
		{
			if(TurtManager.displaying)
				mySprite.material.color = new Color(0.5f,0.5f,0.5f);
			else
				mySprite.material.color = Color.Lerp( new Color(0.5f,0.5f,0.5f) ,new Color(0.7f,0.7f,0.7f),Mathf.Sin(Time.timeSinceLevelLoad*6) );
		}
	}
}
