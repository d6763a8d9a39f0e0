/*
 * Serializable record pairing a key and name with its base properties.
 */
using UnityEngine;

[System.Serializable]
public class BaseEquipData 
{
	public string key;
	public string name;
	
	public BaseProp[] basicProps;
}
