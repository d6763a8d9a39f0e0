/*
 * Clicking cycles the language index, applies it through LocLang and saves the options. Each
 * frame, the text mesh shows the name of the current language.
 */
using UnityEngine;

[System.Serializable]
public class LangOption : MonoBehaviour {
	public TextMesh myMesh;
	
	public string CSLang0 = "English";
	public string CSLang1 = "中文";
		
	public virtual void OnClick () {
		// The index alternates 0, 1, 0: from 1, the increment gives 2, which resets to 0.
		GlobalOption.langIndex++;
		if(GlobalOption.langIndex > 1){
			GlobalOption.langIndex = 0;
		}
		LocLang.SetLang(GlobalOption.langIndex);
		GlobalOption.SaveAll();
	}
	
	public virtual void Update () {
		if(GlobalOption.langIndex == 0) myMesh.text = CSLang0;
		else if(GlobalOption.langIndex == 1) myMesh.text = CSLang1;
	}
}
