/*
 * Fills in a compact level button. Inti lights one star per progress point on playable levels and
 * loads the button texture from Resources using the level's icon number. It shows the animation
 * group on levels not yet played, and turns on the position reporter with a separate key for each
 * of levels "1_1" through "1_5". A click passes the level straight to the level-select manager,
 * whatever scene is loaded.
 */
using System;
using System.Runtime;
using Boo.Lang.Runtime;
using UnityEngine;
using Mathf=UnityEngine.Mathf;

[Serializable]
public class LevelDisplayerLite : MonoBehaviour
{
	public Transform myTF;
	public LevelData myLevel;
	public UILabel nameLabel;
	public TurtPosReporter myReporter;
	public Transform[] startBg;
	public UnityEngine.GameObject[] stars;
	public UnityEngine.GameObject animGroup;
	public UITexture buttonBg;
	[NonSerialized]
	public static int i;
	
	[NonSerialized]
	public static float foo;
	
	public virtual void Inti (LevelData level)
	{
		myLevel = level;
		// Progress 0 lights no stars; 1 to 3 light that many stars, in order.
		if (level.theLevelPlayable) if (level.thisLevelProgress == 0) {
			}  else if (level.thisLevelProgress == 1) stars[0].SetActive (true);  else if (level.thisLevelProgress == 2) {
				stars[0].SetActive (true);
				stars[1].SetActive (true);
			}  else if (level.thisLevelProgress == 3) {
				stars[0].SetActive (true);
				stars[1].SetActive (true);
				stars[2].SetActive (true);
			}
		
		// Icon 3 loads "BattleIcon/icon3"; if no texture is found, the cast leaves null.
		buttonBg.material.mainTexture = Resources.Load ("BattleIcon/icon" + level.icon) as Texture;
		// Marks levels that have not been played yet.
		if (level.thisLevelProgress == 0) animGroup.SetActive (true);
		if (myLevel.levelIndex == "1_1") {
			myReporter.enabled = true;
			myReporter.myIndex = "FirstBattle_3";
		}  else if (myLevel.levelIndex == "1_2") {
			myReporter.enabled = true;
			myReporter.myIndex = "BattleAg_SelectLevel";
		}  else if (myLevel.levelIndex == "1_3") {
			myReporter.enabled = true;
			myReporter.myIndex = "BattleAgAg_SelectLevel";
		}  else if (myLevel.levelIndex == "1_4") {
			myReporter.enabled = true;
			myReporter.myIndex = "BattleAgAgAg_SelectLevel";
		}  else if (myLevel.levelIndex == "1_5") {
			myReporter.enabled = true;
			myReporter.myIndex = "BattleAgAgAgAg_SelectLevel";
		}
	}
	
	/// <summary>
	/// Unlike the full displayer, this does not check the loaded scene and does not open a detail
	/// panel.
	/// </summary>
	public virtual void OnClick ()
	{
		LevelSelectManager.singleTon.SelectLevel (myLevel);
	}
	
	public virtual void Main ()
	{
	}
}
