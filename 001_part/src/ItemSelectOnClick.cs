/*
 * Clicking an item marks its tab selected in HappeningsManager and loads its content prefab.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemSelectOnClick : MonoBehaviour
{
	public int partNum;
	public string prefabName;
	public ItemSelectOnClick()
	{
	}

	public virtual void OnClick()
	{
		HappeningsManager.singleTon.itemSelectNum = partNum;
		StartCoroutine_Auto(HappeningsManager.singleTon.SelcetLoadPrefab(prefabName));
	}
}
