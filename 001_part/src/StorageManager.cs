/*
 * On Start, fills three part lists from PlayerData: one with all parts under the global filter and
 * two with parts filtered by "Turret".
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StorageManager : MonoBehaviour
{
	public List<EquipInstance> testPartList1 = new List<EquipInstance>();
	public List<EquipInstance> testPartList2 = new List<EquipInstance>();
	public List<EquipInstance> testPartList3 = new List<EquipInstance>();
	
	public virtual void Start()
	{
		testPartList1 = PlayerData.singleTon.GetAllParts(true, string.Empty);//string.Empty，则选用全局筛选器
		testPartList2 = PlayerData.singleTon.GetAllParts(true, "Turret");
		testPartList3 = PlayerData.singleTon.GetAllParts(true, "Turret");
	}
}
