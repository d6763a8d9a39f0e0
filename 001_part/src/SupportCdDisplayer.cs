/*
 * Each frame, shows the shared research cooldown from SupportManager in a label, red while it is
 * above the upgrade threshold and white otherwise.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class SupportCdDisplayer : UnityEngine.MonoBehaviour
{
	public UILabel myLabel;
	
	[NonSerialized]
	public static string CScd = "Research cooldown {l}科研冷却 ";

	public virtual void Update()
	{
		// UpGradeASkill in SupportManager uses the same comparison to refuse upgrades, so red
		// marks when upgrades are refused.
		if (SupportManager.singleTon.researchCd > SupportManager.cantUpgradeCd)
		{
			myLabel.color = UnityEngine.Color.red;
		}
		else
		{
			myLabel.color = UnityEngine.Color.white;
		}
		myLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CScd) + GlobalFormulaForEquipSystem.floatToTime((float)SupportManager.singleTon.researchCd);
	}

	public virtual void Main()
	{
	}
}
