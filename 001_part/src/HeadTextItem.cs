/*
 * A single headline label that scrolls left, tells the manager when there is room for the next
 * one, and removes itself past the end point.
 */
using UnityEngine;

[System.Serializable]
public class HeadTextItem : MonoBehaviour
{
    public HeadTextData myData;
    public UILabel myLabel;
    public Transform myTF;
    public float myFlySpeed;

    public BoxCollider myCol;
    public float myLength;
    public bool canFlyNext;

    public virtual void Inti(HeadTextData data)
    {
        myData = data;
		myLabel.text =  data.GetFinalText();
        // Width is 16 times the label's relative width; the collider is sized to it and centered
        // at half that width, so clicks hit the whole text from its left edge.
        myLength = 16 * myLabel.relativeSize.x;

        myCol.size = new Vector3(myLength, myCol.size.y, myCol.size.z);
        myCol.center = new Vector3(myLength / 2, myCol.center.y, myCol.center.z);
    }

    public virtual void Update()
    {
        // Each step uses at most 0.25 s of frame time, so a long stall cannot jump the text far
        // across the strip.
        myTF.localPosition = new Vector3(myTF.localPosition.x - Mathf.Min(0.25f,Time.deltaTime) * myFlySpeed, myTF.localPosition.y, myTF.localPosition.z);
        if(!canFlyNext)
        {
            // Example: with birthPos x at 0 and a length of 200, canFlyNext turns true once x
            // drops below -300, leaving a 100-unit gap before the next item.
            if (myLength != 0 && myTF.localPosition.x + myLength < HeadTextManager.singleTon.birthPos.localPosition.x - 100)
                canFlyNext = true;
        }

        if (myTF.localPosition.x + myLength < HeadTextManager.singleTon.deathPos.localPosition.x)
            Destroy(gameObject);
    }

    public virtual void OnClick()
    {
        if (myData.item != null && myData.item.isValid)
        {
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallEquipDisplayer(myData.item, "OK");
        }
    }

    public virtual void Main()
    {
    }
}
