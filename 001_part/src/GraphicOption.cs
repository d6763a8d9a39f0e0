/*
 * Clicking steps the global graphic level and saves all options. Each frame, the text mesh shows
 * the label for the current level, cut at {l} by the language index, so the text follows the
 * stored value whichever code changed it.
 */
using UnityEngine;

[System.Serializable]
public class GraphicOption : MonoBehaviour {
	public TextMesh myMesh;
	
	public string CSGL0 = "Graphic Details : Low{l}图形细节 : 低";
	public string CSGL1 = "Graphic Details : Medium{l}图形细节 : 高";
	public string CSGL2 = "Graphic Details : High{l}图形细节 : 极高";
		
	public virtual void OnClick () {
		// The level cycles between 0 and 1. From 1, the increment gives 2, which is above 1 and is
		// reset to 0 before saving.
		GlobalOption.graphicLevel++;
		if(GlobalOption.graphicLevel > 1){
			GlobalOption.graphicLevel = 0;
		}
		GlobalOption.SaveAll();
	}
	
	public virtual void Update () {
		if(GlobalOption.graphicLevel == 0) myMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSGL0, "{l}", GlobalOption.langIndex);
		else if(GlobalOption.graphicLevel == 1) myMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSGL1, "{l}", GlobalOption.langIndex);
		else if(GlobalOption.graphicLevel == 2) myMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSGL2, "{l}", GlobalOption.langIndex);
	}
}
