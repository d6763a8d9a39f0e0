/*
 * Serializable data for one TurtLesson. It holds its index and camp, its opening and closing text
 * lines, and flags for arrows, pausing, masking, auto start and completion, and checkpoints.
 */
using UnityEngine;

[System.Serializable]
public class TurtLesson {
	public string myIndex;
	public int myIndexNum;
	
	public bool isCampStater;
	public string myBelongCamp;
	public int myStartLevel;
	
	/// <summary>
	/// BullShitShow displays these entries one at a time, in array order.
	/// </summary>
	public string[] beginBullshit;
	public string[] endBullshit;
	
	public bool isCheckpoint;
	
	public bool noNeedArrow;
	
	public bool needPauseGame;
	
	public float forceHook = -1;
	public string forceStartLevel;
	
	public string spOp;
	
	public bool autoStart;
	public bool autoComplete;
	public string autoScene;
	
	public bool thisLessonNoNeedMask;
	
	public bool displayAsComplete;
}
