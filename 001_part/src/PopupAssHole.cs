/*
 * Runs a spinning loading indicator whose angle is driven by real time, so it keeps turning while
 * the game's time scale is slowed or stopped. Update advances the static realRotateAngel and then
 * calls UpdateAsshole, which snaps the angle to steps of disPlayPart and writes it to the assHole
 * transform. Both angles are static, so a newly awakened instance carries on from the angle the
 * previous one reached. Update also sparks a single particle at a random point between two markers
 * every 0.2 to 0.6 seconds. Reflesh shows the text before the first "<meow>" marker, or a
 * localized default.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;

[System.Serializable]
public class PopupAssHole:	MonoBehaviour{

public static PopupAssHole curAH;

public PopupManager manager;
public bool messageSent=false;


public UILabel textLabel;
public Transform assHole=null;
public float realDeltaTime;
public double	lastRealTime;

public static float	realRotateAngel=0;
public float			rotateSpeed=360;
public static float	displayRotateAngel=0;
public float			disPlayPart=1;
public bool	clockWish=true;

public Transform		dotTF;
public ParticleSystem	dotPS;
public float			nextPatTime=0;

public Transform		dotPos1;
public Transform		dotPos2;

public static string	CSDefault="Loading{l}载入中";


public virtual void Awake(){
	curAH=this;
	lastRealTime=Time.realtimeSinceStartup;
	// Zero is treated as "never started", so only a fresh angle is set to -90; a later instance
	// keeps the accumulated static angle.
	if (realRotateAngel==0) realRotateAngel=-90;
	UpdateAsshole();

}

public virtual void Update () {
	// realtimeSinceStartup ignores Time.timeScale. For example, 0.05 s between frames at 360
	// degrees per second adds 18 degrees.
	realDeltaTime = (float)(Time.realtimeSinceStartup - lastRealTime);
	lastRealTime = Time.realtimeSinceStartup;
	realRotateAngel += realDeltaTime * rotateSpeed;
	if (realRotateAngel>360) realRotateAngel-=360;
	UpdateAsshole();

	// The countdown subtracts the larger of the scaled and real deltas, so it still runs down when
	// time is scaled.
	nextPatTime-=Mathf.Max(Time.deltaTime,Timer.deltaRealTime);
	// No particle is emitted while timeScale is 0.1 or lower, but the countdown above keeps
	// running.
	if (nextPatTime>0 || Time.timeScale<=0.1f) return;
	dotTF.localPosition=Vector3.Lerp(dotPos1.localPosition,dotPos2.localPosition,UnityEngine.Random.Range(0,1f));
	dotPS.Emit(1);
	nextPatTime=UnityEngine.Random.Range(0.2f,0.6f);

}


public virtual void UpdateAsshole(){

	// This snaps the angle down to a multiple of disPlayPart. With 47.3 degrees and disPlayPart
	// 30, Floor(1.58) is 1, so 30 is shown.
	displayRotateAngel=Mathf.Floor(realRotateAngel/disPlayPart)*disPlayPart;

	// Negating the angle reverses the direction of the z rotation.
	if (clockWish){
		float a=-displayRotateAngel;
		var eulerAngles=assHole.localEulerAngles;
		eulerAngles.z=a;
		assHole.localEulerAngles=eulerAngles;

	}
	else{ 
		float a=displayRotateAngel;
		var eulerAngles=assHole.localEulerAngles;
		eulerAngles.z=a;
		assHole.localEulerAngles=eulerAngles;
	}

}



public virtual void Reflesh(string text){

	string[] messageparts=null;	
	// Regex.Split always returns at least one element, and the match ignores case. Text that is
	// empty or starts with the marker gives an empty first part, which selects the default.
	messageparts = Regex.Split(text,"<meow>",RegexOptions.IgnoreCase);
	if (messageparts.Length>0){
		// Passes CSDefault, its "{l}" separator and the current language index to pick the text
		// for the label.
		if (messageparts[0]==string.Empty) textLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CSDefault,"{l}",GlobalOption.langIndex);
		else textLabel.text=messageparts[0];
	}
}

public virtual void ChangeInfo(string text){
	textLabel.text=text;
}



}
