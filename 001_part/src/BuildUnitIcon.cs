/*
 * Shows one unit-build slot of a Player: its cost, how many are queued and the build progress. A
 * click asks the player to build that unit.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class BuildUnitIcon : MonoBehaviour
{
    public Player player;
    public int myIndex;
    public UITexture myIcon;
    public UISprite myMask;
    public UILabel myPriceLabel;
    public UILabel myQueueLabel;

    public	void Start ()
    {
        myPriceLabel.text = string.Empty + player.myUnitBuildCost[myIndex];
    }

    public virtual void Update()
    {
        // Price turns yellow when current resource covers the cost, red otherwise.
        if (player.GetResource() >= player.myUnitBuildCost[myIndex])
            myPriceLabel.color = Color.yellow;
        else myPriceLabel.color = Color.red;

        // With a queue count above 0 the label shows count + 1 (2 shows "3"); at 0 it is blank.
        if (player.myUnitBuildQueue[myIndex] > 0)
            myQueueLabel.text = string.Empty + (player.myUnitBuildQueue[myIndex] + 1);
        else myQueueLabel.text = string.Empty;

        // The mask fill is progress over build time, so it grows from 0 to 1 while the unit is
        // built.
        myMask.fillAmount = player.myUnitBuildProgress[myIndex] / player.myUnitBuildTime[myIndex];
    }

    public void OnClick()
    {
        player.BuildUnit(myIndex);
    }
}
