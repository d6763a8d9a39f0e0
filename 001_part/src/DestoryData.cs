/*
 * Holds one parsed server reply taken from a Hashtable; the "code" and "element" entries must be
 * numeric strings, or int.Parse throws.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class DestoryData {
	
	public string save;
	public int code;
	public Array arr;
	public int avatar;
	
	
	public DestoryData ( Hashtable  hash  ){
		save = hash["save"] as string;
		code = int.Parse(hash["code"] as string);
		arr = hash["infos"] as Array;
		avatar = int.Parse(hash["element"] as string);		
	}
}
