/*
 * Clicking flips the global damage-number flag and saves all options at once. Every frame, the
 * text mesh is rewritten with the ON or OFF label, cut at its {l} marker for the current language
 * index, so a change made elsewhere also shows.
 */
using UnityEngine;

[System.Serializable]
public class DamageNumOption : MonoBehaviour {
	public TextMesh myMesh;
	
	/// <summary>
	/// Each label holds English then Chinese text joined by {l}, and GetACutFormString picks the
	/// part matching langIndex.
	/// </summary>
	public string CSDamageOn = "Damage Text : ON{l}伤害数值 : 开启";
	public string CSDamageOff = "Damage Text : OFF{l}伤害数值 : 关闭";
		
	public virtual void OnClick () {
		GlobalOption.enableDamageNum = !GlobalOption.enableDamageNum;
		GlobalOption.SaveAll();
	}
	
	public virtual void Update () {
		if(GlobalOption.enableDamageNum) myMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSDamageOn, "{l}", GlobalOption.langIndex);
		else myMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSDamageOff, "{l}", GlobalOption.langIndex);
	}
}
