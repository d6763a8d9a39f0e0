/*
 * Clicking flips the global left-pad flag and saves the options. Each frame, the text mesh shows
 * the Left or Right label, cut at {l} by the language index.
 */
using UnityEngine;

[System.Serializable]
public class PadPosOption : MonoBehaviour {
	public TextMesh myMesh;
	
	public string CSRightPad = "Control Pad : Right{l}操作杆位置 : 右侧";
	public string CSLeftPad = "Control Pad : Left{l}操作杆位置 : 左侧";
		
	public virtual void OnClick () {
		GlobalOption.leftPad = !GlobalOption.leftPad;
		GlobalOption.SaveAll();
	}
	
	public virtual void Update () {
		// A true leftPad shows the left label, and false shows the right one.
		if(GlobalOption.leftPad) myMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLeftPad, "{l}", GlobalOption.langIndex);
		else myMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSRightPad, "{l}", GlobalOption.langIndex);
	}
}
