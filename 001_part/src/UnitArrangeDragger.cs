/*
 * Sends UI press, drag and drop events for slot myIndex to GameManager. Press down selects the
 * unit, release starts ReleaseUnit, and drag moves it by delta. While panelFlashPhase is set, the
 * grid colour runs through the gradient at myColorSpeed per second. Once the timer reaches 1 the
 * object destroys itself, which at the default 0.5 takes two seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class UnitArrangeDragger : MonoBehaviour
{
	public UnitArrangeDragger()
	{
		myColorSpeed = 0.5f;
	}
	
	public virtual void Start()
	{
		// Changing sharedMaterial recolours every renderer that uses this material.
		myGridRenderer.sharedMaterial.color = myColorGat.Evaluate(0f);
	}
	
	public virtual void Update()
	{
		if( GameManager.singleTon.panelFlashPhase )
		{
			if( !(myColorTimer >= 1f) )
			{
				myGridRenderer.sharedMaterial.color = myColorGat.Evaluate(myColorTimer);
				myColorTimer += Time.deltaTime * myColorSpeed;
			}
			else
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}
	
	public virtual void OnPress(bool down)
	{
		if( down )
		{
			GameManager.singleTon.SelectUnit(myIndex);
		}
		else
		{
			StartCoroutine_Auto(GameManager.singleTon.ReleaseUnit());
		}
	}
	
	public virtual void OnDrag(Vector2 delta)
	{
		GameManager.singleTon.MovingUnit(delta);
	}
	
	public virtual void OnDrop()
	{
		GameManager.singleTon.DropUnit(myIndex);
	}
	
	public int myIndex;
	
	public Renderer myGridRenderer;
	
	public float myColorTimer;
	
	public Gradient myColorGat;
	
	public float myColorSpeed;
}
