/*
 * Shows the PvP cooldown as mm:ss each frame, and destroys the mask root once Timer's cooldown is
 * no longer positive.
 */
using UnityEngine;

[System.Serializable]
public class PvpLeftDisplayer : MonoBehaviour
{
	public UILabel myTextLabel;
	
	public GameObject myMaskRoot;
	
	public static string CSPvpTimeLeft = "PvP chance(s) left  {l}今日剩余对战次数  ";
	public static string CSCountDown = "PvP Count Down  {l}PvP倒计时  ";
	
	public virtual void Update ()
	{
		// A pvpCd of 125 seconds shows "02:05".
		if(Timer.singleTon.pvpCd > 0)
		myTextLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSCountDown)
			+ Mathf.Floor(Timer.singleTon.pvpCd / 60).ToString("00") + ":"
			+ Mathf.Floor(Timer.singleTon.pvpCd % 60).ToString("00");
		else
			Destroy(myMaskRoot);
	}
}
