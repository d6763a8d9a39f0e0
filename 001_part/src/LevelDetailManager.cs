/*
 * Fills and shows a level detail window from a LevelData. IntiLevel activates the object and sets
 * the reward area, stars, boards, reward figures and name. Update rewrites the attempts and energy
 * line every frame. Awake stores the instance in the static singleTon field, and Close only hides
 * the object.
 */
using UnityEngine;

using System;

[Serializable]
public class LevelDetailManager : MonoBehaviour
{
	[NonSerialized]
	public static LevelDetailManager singleTon;
	public LevelData myLevel;
	
	public GameObject upGroup;
	public GameObject downGroup;
	public GameObject awardGroup;
	public Transform window;
	public Transform[] awardHook;
	public GenricIcon[] awardSpt;
	public GameObject[] stars;
	public GameObject[] boradActive;
	public GameObject[] boradDisActive;
	public UILabel nameLabel;
	public UILabel timeLabel;
	public UILabel[] moneyLabels;
	public UILabel[] expLabels;
	
	public void Awake()
	{
		singleTon = this;
	}
	
	public void Update()
	{
		// Because this is re-read each frame, changes to the remaining attempts appear while the
		// window is open.
		if (myLevel != null)
		{
			timeLabel.text = "今日挑战次数 " + myLevel.theLevelBattleCountsRemain + "/" + myLevel.theLevelBattleCounts + "          消耗油料 " + myLevel.levelEnergyCost;
		}
		else
		{
			timeLabel.text = string.Empty;
		}
	}
	
	public void IntiLevel(LevelData _myLevel)
	{
		gameObject.SetActive(true);
		myLevel = _myLevel;
		
		// With drops, both group offsets are zeroed and the window is scaled to 550 high. Without
		// drops, the groups shift to -65 and 65 and the window shrinks to 420.
		if (myLevel.levelDrop != null)//有奖励
		{
			awardGroup.SetActive(true);
			upGroup.transform.localPosition = new Vector3(upGroup.transform.localPosition.x, 0, upGroup.transform.localPosition.z);
			downGroup.transform.localPosition = new Vector3(downGroup.transform.localPosition.x, 0, downGroup.transform.localPosition.z);
			window.localScale = new Vector3(window.localScale.x, 550, window.localScale.z);
			// Icons left from the previously shown level are destroyed before new ones are made.
			for (int i = 0; i < awardSpt.Length; i++)
			{
				if (awardSpt[i])
				{
					GameObject.Destroy(awardSpt[i].gameObject);
				}
			}
			// With 4 slots and 2 drops, only slots 0 and 1 get new icons. awardHook needs at least
			// that many entries.
			for (int i = 0; i < Mathf.Min(awardSpt.Length, myLevel.levelDrop.Count); i++)
			{
				awardSpt[i] = GenricIcon.IntiAnIcon(awardHook[i]);
				awardSpt[i].IntiFromWebFormat((string)myLevel.levelDrop[i], false);
			}
		}
		else//没有奖励
		{
			awardGroup.SetActive(false);
			upGroup.transform.localPosition = new Vector3(upGroup.transform.localPosition.x, -65, upGroup.transform.localPosition.z);
			downGroup.transform.localPosition = new Vector3(downGroup.transform.localPosition.x, 65, downGroup.transform.localPosition.z);
			window.localScale = new Vector3(window.localScale.x, 420, window.localScale.z);
		}
		
		// Progress 0 or less lights no stars, 1 lights the first star, 2 the first two and 3 or
		// more all three. Boards 1 and 2 turn active from progress 1 and 2 respectively, and board
		// 0 is never changed.
		if (myLevel.thisLevelProgress <= 0)
		{
			stars[0].SetActive(false);
			stars[1].SetActive(false);
			stars[2].SetActive(false);
			boradActive[1].SetActive(false);
			boradActive[2].SetActive(false);
			boradDisActive[1].SetActive(true);
			boradDisActive[2].SetActive(true);
		}
		else if (myLevel.thisLevelProgress == 1)
		{
			stars[0].SetActive(true);
			stars[1].SetActive(false);
			stars[2].SetActive(false);
			boradActive[1].SetActive(true);
			boradActive[2].SetActive(false);
			boradDisActive[1].SetActive(false);
			boradDisActive[2].SetActive(true);
		}
		else if (myLevel.thisLevelProgress == 2)
		{
			stars[0].SetActive(true);
			stars[1].SetActive(true);
			stars[2].SetActive(false);
			boradActive[1].SetActive(true);
			boradActive[2].SetActive(true);
			boradDisActive[1].SetActive(false);
			boradDisActive[2].SetActive(false);
		}
		else if (myLevel.thisLevelProgress >= 3)
		{
			stars[0].SetActive(true);
			stars[1].SetActive(true);
			stars[2].SetActive(true);
			boradActive[1].SetActive(true);
			boradActive[2].SetActive(true);
			boradDisActive[1].SetActive(false);
			boradDisActive[2].SetActive(false);
		}
		
		// Three reward tiers are always read, so both data arrays and both label arrays need at
		// least three entries.
		for (int i = 0; i < 3; i++)
		{
			moneyLabels[i].text = "" + _myLevel.beatMoneys[i];
			expLabels[i].text = "" + _myLevel.beatXps[i];
		}
		nameLabel.text = myLevel.GetLevelName();
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
	
	public void Main() {}
}
