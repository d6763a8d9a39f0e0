/*
 * On click, deactivates the target, and does nothing when no target is set.
 */
using UnityEngine;

[System.Serializable]
public class SimpleClose : MonoBehaviour 
{
	public GameObject target;
	
	public void Start () 
	{
		
	}
	
	public void OnClick () 
	{
		if(target)
			target.SetActive(false);
	}
}
