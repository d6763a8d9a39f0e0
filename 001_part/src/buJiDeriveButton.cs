/*
 * On click, runs daTing.dating's BuJiButtonClick coroutine on this component, so the coroutine
 * stops if this object is disabled.
 */
using UnityEngine;

[System.Serializable]
public class buJiDeriveButton : MonoBehaviour {
	
	public virtual void OnClick()
	{
		StartCoroutine(daTing.dating.BuJiButtonClick());
	}
}
