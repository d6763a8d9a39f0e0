/*
 * Each frame, shows or hides a cooldown button and keeps its countdown label updated from
 * LevelManager.swipeTimeLeft. Clicking it asks LevelSelectManager to clear the swipe cooldown.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
[Serializable]
public class DetailSwipeCleanButton : MonoBehaviour
{
    public GameObject myContainer;
    public bool needDisplay;
    public UILabel myLabel;
    public int myDiff;
    public virtual void Start() { DealDispaly(); }

    public virtual void Update() { DealDispaly(); }

    public virtual void DealDispaly()
    {
        // The button is hidden when any of these holds: there is no manager or level, no battles
        // remain, the timer is at zero, or the level's progress is not above myDiff. For example,
        // with myDiff 2, a progress of 2 hides it and a progress of 3 shows it.
        if (!LevelDetailManager.singleTon || LevelDetailManager.singleTon.myLevel == null || LevelDetailManager.singleTon.myLevel.theLevelBattleCountsRemain <= 0 ||LevelManager.swipeTimeLeft <=0||LevelDetailManager.singleTon.myLevel.thisLevelProgress<=myDiff) needDisplay = false;
        else  needDisplay = true;
        if (myContainer.activeSelf != needDisplay) myContainer.SetActive(needDisplay);
        collider.enabled = needDisplay;
        myLabel.text = "冷却" + GlobalFormulaForEquipSystem.floatToTime2((float)LevelManager.swipeTimeLeft);


    }
    public virtual void OnClick()
    {
        LevelSelectManager.singleTon.CleanSwipeCd();
    }


    public virtual void Main() { }
}
