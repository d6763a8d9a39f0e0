/*
 * Fills in one level's entry in a level list and drives its detail panel. Inti must be started as
 * a coroutine: it stores the LevelData, sets the name, star row and progress bar, and fills the
 * cost, remaining-tries and reward labels. For a level not yet played, it waits one frame and then
 * sends itself OnClick. OnClick, OnClickToBattle and TweenOver pass this entry to the manager
 * singleton for whichever scene is loaded, "LevelSelect" or "Elite". When isNull is set, Inti
 * skips everything after naming the object, and the three handlers do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using Boo.Lang.Runtime;
using UnityEngine;
using Mathf=UnityEngine.Mathf;

[Serializable]
public class LevelDisplayer : MonoBehaviour
{
	public Transform myTF;
	public LevelData myLevel;
	public UILabel nameLabel;
	public UILabel attackCostLabel;
	public UILabel incomeLabel;
	public UILabel enemyWaveLabel;
	public UILabel leftLabel;
	public UILabel dropTipLabel;
	public UILabel myProgressLabel;
	public UILabel myStoryLabel;
	public GenricIcon[] eIcons;
	public bool iconIntied;
	public TurtPosReporter myReporter;
	public Transform[] startBg;
	public UnityEngine.GameObject[] stars;
	public UIFilledSprite halfStar;
	public Transform buttonBg;
	public Transform battleButton;
	public UnityEngine.GameObject progressGroup;
	public bool isNull;
	[NonSerialized]
	public static int i;
	
	/// <summary>
	/// Static, so every instance shares it; Inti overwrites it before reading it.
	/// </summary>
	[NonSerialized]
	public static float foo;
	
	public virtual IEnumerator Inti (LevelData level)
	{
		myLevel = level;
		if (level.isEliteLevel) nameLabel.text = level.GetLevelName ();  else nameLabel.text = level.levelIndex.Replace ("_", " - ") + "  " + level.GetLevelName ();
		
		// Reverses the index into a four-digit name, so ordering by name puts higher indices
		// first; index 12 gives "9987" and index 13 gives "9986".
		myTF.name = (9999 - level.theLevelIndex).ToString ("0000");
		
		if (isNull) yield break;
		
		// The else-if chain belongs to the elite check. Elite levels raise the battle button by 20
		// and hide the progress group. Otherwise, progress 0 to 2 moves the progress label and
		// half star to startBg[progress] and lights that many stars. Progress 3 lights all three
		// stars.
		if (level.theLevelPlayable) if (level.isEliteLevel) {
				float buttonY = battleButton.localPosition.y + 20;
				Vector3 buttonPos = battleButton.localPosition;
				buttonPos.y = buttonY;
				battleButton.localPosition = buttonPos;
				
				progressGroup.SetActive (false);
			}  else if (level.thisLevelProgress == 0) {
				float labelX = startBg[0].localPosition.x;
				Vector3 labelPos = myProgressLabel.transform.localPosition;
				labelPos.x = labelX;
				myProgressLabel.transform.localPosition = labelPos;
				
				float starX = startBg[0].localPosition.x;
				Vector3 starPos = halfStar.transform.localPosition;
				starPos.x = starX;
				halfStar.transform.localPosition = starPos;
			}  else if (level.thisLevelProgress == 1) {
				float labelX = startBg[1].localPosition.x;
				Vector3 labelPos = myProgressLabel.transform.localPosition;
				labelPos.x = labelX;
				myProgressLabel.transform.localPosition = labelPos;
				float starX = startBg[1].localPosition.x;
				Vector3 starPos = halfStar.transform.localPosition;
				starPos.x = starX;
				halfStar.transform.localPosition = starPos;
				stars[0].SetActive (true);
			}  else if (level.thisLevelProgress == 2) {
				float labelX = startBg[2].localPosition.x;
				Vector3 labelPos = myProgressLabel.transform.localPosition;
				labelPos.x = labelX;
				myProgressLabel.transform.localPosition = labelPos;
				float starX = startBg[2].localPosition.x;
				Vector3 starPos = halfStar.transform.localPosition;
				starPos.x = starX;
				halfStar.transform.localPosition = starPos;
				stars[0].SetActive (true);
				stars[1].SetActive (true);
			}  else if (level.thisLevelProgress == 3) {
				stars[0].SetActive (true);
				stars[1].SetActive (true);
				stars[2].SetActive (true);
			}
		
		
		// Each CS string holds one text per language, separated by "{l}", and is passed to
		// GetACutFormString.
		attackCostLabel.text = GlobalFormulaForEquipSystem.GetACutFormString (CSOccupyCost, "{l}", GlobalOption.langIndex) + "\n" + level.levelEnergyCost;
		enemyWaveLabel.text = GlobalFormulaForEquipSystem.GetACutFormString (CSTimesLeft) + "\n" + level.theLevelBattleCountsRemain + "/" + level.theLevelBattleCounts;
		incomeLabel.text = GlobalFormulaForEquipSystem.GetACutFormString (CSAward) + "       [ffffff]" + "$" + level.beatMoney + "       " + "Exp" + level.beatXp;
		// A cleared level (progress 3) counts as fully done. Otherwise the value is current phases
		// over total phases.
		if (level.thisLevelProgress == 3) foo = 1; else foo = level.thisLevelCurPhase / level.thisLevelTotalPhase;
		// The fraction becomes a rounded percentage, so 0.5 shows as "50%".
		myProgressLabel.text = string.Empty + Mathf.Round ((foo * 100)) + "%";
		halfStar.fillAmount = foo;
		// At 0 or 1 the partial marker is hidden, since the lit stars already show the state.
		if (foo == 0 || foo == 1) {
			myProgressLabel.gameObject.SetActive (false);
			halfStar.gameObject.SetActive (false);
		}
		
		if (!string.IsNullOrEmpty (level.levelStory)) myStoryLabel.text = level.levelStory;
		
		// Only level "1_1" turns on the position reporter, under the "FirstBattle_3" key.
		if (level.levelIndex == "1_1") {
			myReporter.enabled = true;
			myReporter.myIndex = "FirstBattle_3";
		}
		
		// A level not yet played gets a taller button background. After one frame, it opens its
		// own panel through the same OnClick path a real click uses.
		if (level.thisLevelProgress == 0) {
			Vector3 bgScale = buttonBg.localScale;
			bgScale.y = 275;
			buttonBg.localScale = bgScale;
			yield return null;
			gameObject.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		yield break;
	}
	
	/// <summary>
	/// Opens the detail panel through the manager for the loaded scene. Drop icons are built only
	/// on the first call, because iconIntied is then set.
	/// </summary>
	public virtual void OnClick ()
	{
		if (isNull) return;
		if (Application.loadedLevelName == "LevelSelect") LevelSelectManager.singleTon.SwitchLevelPanelActive (true);  else if (Application.loadedLevelName == "Elite") EliteLevelManager.singleTon.SwitchLevelPanelActive (true);
		if (!iconIntied) {
			iconIntied = true;
			if (myLevel.levelDrop != null) {
				// Fills only as many icons as both the drop list and eIcons allow, so extra drops
				// are left out.
				for (int i = 0; i < Mathf.Min (myLevel.levelDrop.Count, eIcons.Length); i++) {
					GenricIcon icon = eIcons[i];
					object dropEntry = myLevel.levelDrop[i];
					 // Entries that are not strings are converted with the Boo runtime before
					 // being passed on as web-format text.
					 if (!((dropEntry is string))) dropEntry = RuntimeServices.Coerce (dropEntry, typeof(string));
					icon.IntiFromWebFormat (((string)dropEntry), true);
					eIcons[i].gameObject.SetActive (true);
				}
				
				// The drop tip is hidden when the list is empty or missing.
				if (myLevel.levelDrop.Count == 0) dropTipLabel.enabled = false;
			}  else dropTipLabel.enabled = false;
		}
	}
	
	/// <summary>
	/// Hands this level to the current scene's manager to start the battle.
	/// </summary>
	public virtual void OnClickToBattle ()
	{
		if (isNull) return;
		if (Application.loadedLevelName == "LevelSelect") LevelSelectManager.singleTon.SelectLevel (myLevel);  else if (Application.loadedLevelName == "Elite") EliteLevelManager.singleTon.SelectLevel (myLevel);
	}
	
	/// <summary>
	/// Closes the detail panel through the current scene's manager.
	/// </summary>
	public virtual void TweenOver ()
	{
		if (isNull) return;
		if (Application.loadedLevelName == "LevelSelect") LevelSelectManager.singleTon.SwitchLevelPanelActive (false);  else if (Application.loadedLevelName == "Elite") EliteLevelManager.singleTon.SwitchLevelPanelActive (false);
	}
	
	public virtual void Main ()
	{
	}
	
	/// <summary>
	/// Each holds one text per language, separated by the "{l}" marker.
	/// </summary>
	[NonSerialized]
	public static string CSLocked = "Locked{l}未解锁";
	[NonSerialized]
	public static string CSOccupyCost = "Fuel{l}消耗油料";
	[NonSerialized]
	public static string CSAward = "Award{l}获胜奖励";
	[NonSerialized]
	public static string CSMoney = "Tax/D{l}日税收";
	[NonSerialized]
	public static string CSFuel = "Fuel/D{l}日产油";
	[NonSerialized]
	public static string CSEnemyWaves = "Enemy Wave(s): {l}敌军波数: ";
	[NonSerialized]
	public static string CSTimesLeft = "Time(s) Left{l}今日剩余次数";
}
