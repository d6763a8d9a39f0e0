/*
 * Keeps up to ten recent headline messages and shows them one at a time, cycling through the list.
 * PushJson parses incoming JSON into the list. Update spawns a new HeadTextItem from the prefab
 * when none is moving or the previous one has set canFlyNext.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class HeadTextManager : MonoBehaviour
{
    public static HeadTextManager singleTon;

    public Transform birthPos;
    public Transform deathPos;

    public List<HeadTextData> flyItemDatas = new List<HeadTextData>();
    public int lastFlyStrIndex;
    public HeadTextItem itemPrefab;


    public HeadTextItem lastItem;

    public virtual void Awake()
    {
        // Each new instance replaces the static reference without destroying older ones.
        singleTon = this;
    }

    public virtual void Update()
    {
        if(!lastItem || lastItem.canFlyNext)
        {
            if(flyItemDatas.Count > 0)
            {
                // The index advances before use and wraps to 0, so from a start value of 0 the
                // first message shown is index 1 when two or more exist.
                lastFlyStrIndex += 1;
                if (lastFlyStrIndex >= flyItemDatas.Count)
                    lastFlyStrIndex = 0;
                lastItem = Object.Instantiate(itemPrefab) as HeadTextItem;
                // The clone takes the prefab's parent and scale and starts at birthPos; it is
                // activated only after Inti has sized it.
                lastItem.myTF.parent = itemPrefab.myTF.parent;
                lastItem.myTF.localPosition = birthPos.localPosition;
                lastItem.myTF.localScale = itemPrefab.myTF.localScale;

                lastItem.Inti(flyItemDatas[lastFlyStrIndex]);

                lastItem.gameObject.SetActive(true);
            }
        }
    }

    public static void PushJson(string data)
    {
        // Messages are dropped when no manager exists.
        if (!singleTon)
            return;

        Hashtable hash = (Hashtable)JSON.ParseJSON(data);
        singleTon.InsertAText(hash);
    }

    public virtual void InsertAText(Hashtable data)
    {
        // At ten messages the oldest is removed before adding, which keeps the list at ten.
        if(flyItemDatas.Count >= 10)//筛去久远的消息
        {
            flyItemDatas.RemoveAt(0);
        }

        HeadTextData newHeadTextData = new HeadTextData();
        newHeadTextData.Inti(data);

        flyItemDatas.Add(newHeadTextData);
    }

    public virtual void Main()
    {
    }
}
