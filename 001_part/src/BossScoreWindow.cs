/*
 * Shows a boss reward breakdown. Inti works out the pre-bonus score from the final score and the
 * bonus flags that are set. PlayAnim then reveals each bonus row after a delay, while Update
 * counts the final-score label up from zero. Close stops the reveal, tells PveEventManager the
 * window has closed and hides myRoot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossScoreWindow : MonoBehaviour {
	
	public GameObject myRoot;
	/// <summary>
	/// Each of these strings holds two texts separated by {l}, and each is passed through
	/// GlobalFormulaForEquipSystem.GetACutFormString before display.
	/// </summary>
	public static string CSFinder = "Finder{l}发现者";
	public static string CSMVP = "MVP{l}MVP";
	public static string CSKiller = "Finisher{l}最后一击";
	public static string CSNoBonus = "No Bonus{l}无额外奖励";
	public int standardScore;
	public int finalScore;
	public float displayYieldTime = 0.25f;
	public float displayFinalScore;
	public bool isFinder;
	public bool isMvp;
	public bool isKiller;
	public UILabel standardScoreLabel;
	public UILabel finalScoreLabel;
	public UILabel[] bonusTitleLabel;
	public UILabel[] bonusRateLabel;
	
	void Start () {}
	
	void Update () {
		// Taking the ceiling after Lerp forces a step of at least one point per frame, so the
		// count reaches finalScore and then stops. For example, counting from 0 toward 1000 at a
		// deltaTime of 0.02, the first frame shows 20.
		if (displayFinalScore < finalScore)
		{
			displayFinalScore = Mathf.Lerp(displayFinalScore, finalScore, Time.deltaTime);
			displayFinalScore = Mathf.Ceil(displayFinalScore);
			finalScoreLabel.text = "" + displayFinalScore;
		}
	}
	
	public virtual void Inti ( float _finalScore, bool _isFinder, bool _isMvp, bool _isKiller  )
	{
		myRoot.SetActive(true);
		finalScore = (int)_finalScore;
		isFinder = _isFinder;
		isMvp = _isMvp;
		isKiller = _isKiller;
		float myBonuxrate = 1;
		if (isFinder)
			myBonuxrate += PveEventManager.eventFinderBonus;
		if (isMvp)
			myBonuxrate += PveEventManager.eventMvpBonus;
		if (isKiller)
			myBonuxrate += PveEventManager.eventKillerBonus;
		// Bonuses add to a base rate of 1, so the standard score is the final score divided by the
		// total rate, rounded up. For example, 150 with only a 0.5 finder bonus gives 150 / 1.5 =
		// 100.
		standardScore = (int)Mathf.Ceil(_finalScore / myBonuxrate);
		standardScoreLabel.text = "" + standardScore;
		displayFinalScore = 0;
		finalScoreLabel.text = "0";
		// The coroutine is started by name so that Close can stop it with
		// StopCoroutine("PlayAnim").
		StartCoroutine("PlayAnim");
	}
	
	public virtual void Close (  )
	{
		StopCoroutine("PlayAnim");
		PveEventManager.singleTon.CloseBossBonusWindow();
		myRoot.SetActive(false);
	}
	
	public virtual IEnumerator PlayAnim (  )
	{
		// Three title slots and three rate slots are cleared up front, so both label arrays need
		// at least three entries.
		bonusTitleLabel[0].text = string.Empty;
		bonusTitleLabel[1].text = string.Empty;
		bonusTitleLabel[2].text = string.Empty;
		bonusRateLabel[0].text = string.Empty;
		bonusRateLabel[1].text = string.Empty;
		bonusRateLabel[2].text = string.Empty;
		// Earned bonuses fill the slots in order, so with only MVP and finisher they land in slots
		// 0 and 1. A rate of 0.2 shows as +20%.
		int curDisplayerId = 0;
		if (isFinder)
		{
			yield return new WaitForSeconds(displayYieldTime);
			bonusTitleLabel[curDisplayerId].text = GlobalFormulaForEquipSystem.GetACutFormString(CSFinder);
			bonusRateLabel[curDisplayerId].text = "+" + PveEventManager.eventFinderBonus*100 + "%";
			++curDisplayerId;
		}
		if (isMvp)
		{
			yield return new WaitForSeconds(displayYieldTime);
			bonusTitleLabel[curDisplayerId].text = GlobalFormulaForEquipSystem.GetACutFormString(CSMVP);
			bonusRateLabel[curDisplayerId].text = "+" + PveEventManager.eventMvpBonus*100 + "%";
			++curDisplayerId;
		}
		if (isKiller)
		{
			yield return new WaitForSeconds(displayYieldTime);
			bonusTitleLabel[curDisplayerId].text = GlobalFormulaForEquipSystem.GetACutFormString(CSKiller);
			bonusRateLabel[curDisplayerId].text = "+" + PveEventManager.eventKillerBonus*100 + "%";
			++curDisplayerId;
		}
		// When no bonus was earned, slot 0 gets the no-bonus text and its rate label stays empty.
		if (curDisplayerId == 0)
			bonusTitleLabel[0].text = GlobalFormulaForEquipSystem.GetACutFormString(CSNoBonus);
	}
}
