/*
 * Click handler that passes this slot's index to the support UI's slot click.
 */
using UnityEngine;

[System.Serializable]
public class EquipingSlot : MonoBehaviour
{
	public int myIndex;
	
	public virtual void OnClick()
	{	//点击skill选择去向解析
		SupportUIManager.singleTon.EquipingSlotButtonClick(myIndex);
	}
}
