/*
 * On click, activates the target, and does nothing when no target is set.
 */
using UnityEngine;

[System.Serializable]
public class SimpleOpen : MonoBehaviour 
{
	public GameObject target;
	
	public void Start () 
	{
		
	}
	
	public void OnClick () 
	{
		if(target)
			target.SetActive(true);
	}
}
