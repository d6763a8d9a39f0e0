/*
 * Each frame writes a capacity line for the storage chosen by index: a prefix for 0, 1 or 2, then
 * current over maximum, with the current count in red when it exceeds the maximum. Extend records
 * the index and asks PlayerData to enlarge that storage.
 */
using UnityEngine;

[System.Serializable]
public class WarehouseCountDisplayer : MonoBehaviour
{
    public int index = 0;
    public UILabel myTextMesh;

    [System.NonSerialized]
    public static int i = 0;
    [System.NonSerialized]
    public static int j = 0;

    public virtual void Update()
    {
        i = PlayerData.singleTon.GetPartsCurCount(index);
        j = PlayerData.singleTon.GetPlayerPartsMax(index);
        if (index == 0)
            myTextMesh.text = "车库容量 ";
        else if (index == 1)
            myTextMesh.text = "仓库容量 ";
        else if (index == 2)
            myTextMesh.text = "营房容量 ";
        // A count equal to the maximum is still shown normally, while 12 of 10 shows the 12 in
        // red.
        if (i <= j)
        {
            myTextMesh.text += string.Empty + i + "/" + j;
        }
        else
        {
            myTextMesh.text += "[ff0000]" + i + "[-]/" + j;
        }
    }
    public virtual void Extend()
    {
        PlayerData.singleTon.partCheckIndex = index;
        PlayerData.singleTon.TryExtendBackPack();
    }
}
