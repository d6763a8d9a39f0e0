/*
 * Clicking flips the global sound flag and saves all options. Each frame, the text mesh shows the
 * ON or OFF label, cut at {l} by the current language index.
 */
using UnityEngine;

[System.Serializable]
public class SoundOption : MonoBehaviour {
	public TextMesh myMesh;
	
	public string CSSoundOn = "Sound : ON{l}音效 : 开启";
	public string CSSoundOff = "Sound : OFF{l}音效 : 关闭";
		
	public virtual void OnClick () {
		GlobalOption.enableSound = !GlobalOption.enableSound;
		GlobalOption.SaveAll();
	}
	
	public virtual void Update () {
		if(GlobalOption.enableSound) myMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSSoundOn, "{l}", GlobalOption.langIndex);
		else myMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSSoundOff, "{l}", GlobalOption.langIndex);
	}
}
