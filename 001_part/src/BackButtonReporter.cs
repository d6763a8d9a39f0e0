/*
 * Keeps PlayerData's back list holding this GameObject while it is enabled, and does nothing if
 * PlayerData has no instance.
 */
using UnityEngine;

[System.Serializable]
public class BackButtonReporter:MonoBehaviour
{
	public void OnEnable()
	{
		if(PlayerData.singleTon)
			PlayerData.singleTon.AddToBackList(gameObject);
	}
	
	public void OnDisable()
	{
		if(PlayerData.singleTon)
			PlayerData.singleTon.RemoveFromBackList(gameObject);
	}
}
