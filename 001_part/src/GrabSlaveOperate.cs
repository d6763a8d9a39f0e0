/*
 * Passes a click to GrabSlaveManager.singleTon, choosing the action by btnType and giving it
 * factoryIndex.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GrabSlaveOperate : MonoBehaviour
{
	public ButtonType btnType;

	public int factoryIndex;

	public virtual void OnClick()
	{
		switch (btnType)
		{
			case ButtonType.GrabSlave:
				GrabSlaveManager.singleTon.GrabSlave(factoryIndex);
				break;
			case ButtonType.BlackmailSlave:
				// BlackmailSlave is a coroutine, so it runs on this component and stops if this
				// object is deactivated or destroyed.
				StartCoroutine(GrabSlaveManager.singleTon.BlackmailSlave(factoryIndex));
				break;
			case ButtonType.BleedWhiteSlave:
				GrabSlaveManager.singleTon.BleedWhiteSlave(factoryIndex);
				break;
			case ButtonType.ReleaseSlave:
				GrabSlaveManager.singleTon.ReleaseSlave(factoryIndex);
				break;
			case ButtonType.HideOperateBtns:
				GrabSlaveManager.singleTon.Matte(factoryIndex);
				break;
		}
	}

	public virtual void Main()
	{
	}
}
