/*
 * Each frame, shows or hides the swipe button for one difficulty based on LevelDetailManager's
 * current level, and starts LevelSelectManager.SwipeLevel on click.
 */
using UnityEngine;

[System.Serializable]
public class DetailSwipeButton : MonoBehaviour {

public UILabel myLabel;
public int myDiff;

public GameObject myContainer;
public bool needDisplay;
public void Start()
{
				DealDispaly();
}
public void Update()
{
				DealDispaly();
}
public void DealDispaly()
{
		// Hides the button when no level is loaded, no battles remain, the swipe cooldown is still
		// running, or level progress is not above myDiff; progress 2 shows buttons only for myDiff
		// 0 and 1.
		if(LevelDetailManager.singleTon == null ||LevelDetailManager.singleTon.myLevel == null|| LevelDetailManager.singleTon.myLevel.theLevelBattleCountsRemain <= 0 || LevelManager.swipeTimeLeft > 0  
						|| LevelDetailManager.singleTon.myLevel.thisLevelProgress <= myDiff
		                   )
		needDisplay = false;
		else
		needDisplay = true;
		
		if(myContainer.activeSelf != needDisplay)
		myContainer.SetActive(needDisplay);
		
		// The collider follows visibility so a hidden button cannot be clicked.
		collider.enabled = needDisplay;
		// The count is capped at maxSwipeTime; with 3 battles left and a cap of 10 it shows 3.
		if(LevelDetailManager.singleTon != null && LevelDetailManager.singleTon.myLevel != null)
		myLabel.text = "扫荡" + Mathf.Min(LevelSelectManager.maxSwipeTime , LevelDetailManager.singleTon.myLevel.theLevelBattleCountsRemain)	+"次";
}
	public void OnClick()
	{
		StartCoroutine(LevelSelectManager.singleTon.SwipeLevel(myDiff));
	}
}
