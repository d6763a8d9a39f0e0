/*
 * Click handler that passes this slot's index to the support UI's remove action.
 */
using UnityEngine;

[System.Serializable]
public class EquipingSlotRemove : MonoBehaviour
{
	public int myIndex;
	
	public virtual void OnClick()
	{
		SupportUIManager.singleTon.EquipingSlotRemoveClick(myIndex);
	}
}
