/*
 * Passes a click to selectMessage.mySelectMessage with this object's selectID.
 */
using System;
using UnityEngine;

[Serializable]
public class attackPartSelect : MonoBehaviour
{
	public int selectID;

	public virtual void OnClick()
	{
		selectMessage.mySelectMessage.mySelection(selectID);
	}
	
	public virtual void Main()
	{
	}
}
