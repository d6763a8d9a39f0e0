/*
 * A TurtPosReporter that reports itself to TurtManager every frame and keeps the result in bol.
 * Its level-load, multi-turt check and click handlers do nothing.
 */
using UnityEngine;

[System.Serializable]
public class SelfTurtPosReporter : TurtPosReporter {
	public override void Start (){
		// Falls back to its own transform when myTF is not assigned.
		if( ! myTF )	myTF = transform;
	}
	
	public override void  OnLevelWasLoaded (){}
	
	public override void Update (){
		bol = TurtManager.singleTon.ReportTurt( this );
	}
	
	public override void CheckMulitTurt (){}
	
	public override void OnClick (){}
}
