/*
 * Clicking asks the audio manager to set music to the opposite of GlobalOption.enableMusic. Each
 * frame, the text mesh shows ON or OFF from that global flag, cut at {l} by language, so the label
 * changes only once the flag itself changes.
 */
using UnityEngine;

[System.Serializable]
public class MusicOption : MonoBehaviour {
	public TextMesh myMesh;
	
	public string CSMusicOn = "Music : ON{l}音乐 : 开启";
	public string CSMusicOff = "Music : OFF{l}音乐 : 关闭";
		
	public virtual void OnClick () {
		AudioManager.singleTon.SetMusicEnable(!GlobalOption.enableMusic);
	}
	
	public virtual void Update () {
		if(GlobalOption.enableMusic) myMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSMusicOn, "{l}", GlobalOption.langIndex);
		else myMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSMusicOff, "{l}", GlobalOption.langIndex);
	}
}
