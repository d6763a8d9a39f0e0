/*
 * Reads a union's name and floored score; a missing or unparseable score becomes 0.
 */
using System;

[System.Serializable]
public class UnionDataLite
{
	public string name;
	public float score;
	
	public virtual  void  Inti( System.Collections.Hashtable  hash  ) 
	{
		float.TryParse(hash["score"] as String , out score);
		score = UnityEngine.Mathf.Floor(score);
		name = hash["name"] as String;
	}
}
