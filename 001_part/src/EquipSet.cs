/*
 * Builds one equipment set from a parsed table: the chassis and arm part keys it contains, and a
 * map of stat effects. Each known source field is stored under an internal stat key as a Vector2
 * whose x is the parsed number and whose y flags the entry's form.
 */
using System;

[System.Serializable]
public class EquipSet
{
	public string myKey;
	public string[] myContains;
	public System.Collections.Generic.Dictionary<string,UnityEngine.Vector2> myEffect;
	
	public EquipSet() => myEffect = new System.Collections.Generic.Dictionary<string,UnityEngine.Vector2>();
	
	public virtual  void  Inti( string  key ,  System.Collections.Hashtable  hash  ) 
	{
		myKey = key;
		// The "arms" field may be a single string or an array; either way the chassis key goes
		// first, so two arms give a three-slot array with the chassis at index 0.
		if( hash["arms"].GetType() == typeof(string) )
		{
			myContains = new String[2];
			myContains[0] = hash["chasis"] as String;
			myContains[1] = hash["arms"] as String;
		}
		else if( hash["arms"].GetType() == typeof(UnityScript.Lang.Array) )
		{
			myContains = new String[(hash["arms"] as UnityScript.Lang.Array).length + 1];
			myContains[0] = hash["chasis"] as String;
			for(int i = 0; i<(hash["arms"] as UnityScript.Lang.Array).length; i++ )
			{
				myContains[i + 1] = (hash["arms"] as UnityScript.Lang.Array)[i] as String;
			}
		}
		
		
		if( hash.ContainsKey("a_rotate") )			InsertEffect("T_RotateSpeed" , hash["a_rotate"] as UnityScript.Lang.Array );
		if( hash.ContainsKey("c_rotate") )			InsertEffect("C_RotateSpeed" , hash["c_rotate"] as UnityScript.Lang.Array );
		if( hash.ContainsKey("damage") )			InsertEffect("Damage" , hash["damage"] as UnityScript.Lang.Array );
		if( hash.ContainsKey("a_speed") )			InsertEffect("FireRate" , hash["a_speed"] as UnityScript.Lang.Array );
		if( hash.ContainsKey("range") )				InsertEffect("Range" , hash["range"] as UnityScript.Lang.Array );
		if( hash.ContainsKey("hp") )				InsertEffect("HP" , hash["hp"] as UnityScript.Lang.Array );
		if( hash.ContainsKey("pierce") )			InsertEffect("AP" , hash["pierce"] as UnityScript.Lang.Array );
		if( hash.ContainsKey("armor") )				InsertEffect("Armor" , hash["armor"] as UnityScript.Lang.Array );
		if( hash.ContainsKey("c_speed") )			InsertEffect("Speed" , hash["c_speed"] as UnityScript.Lang.Array );
	}
	
	public virtual  void  InsertEffect( string  key , UnityScript.Lang.Array  data  ) 
	{
		try
		{
			// Example: data ["*", "1.5"] stores (1.5, 0); any other first element with "1.5"
			// stores (1.5, 1). A missing element or an unparseable number lands in the empty
			// catch, so that stat is left out and the rest of the set still loads.
			if( (data[0] as String) == "*" )
			{
				myEffect[key] = new UnityEngine.Vector2((float.Parse(data[1] as String)),0);
			}
			else
			{
				myEffect[key] = new UnityEngine.Vector2((float.Parse(data[1] as String)),1);
			}
		}
		catch( Exception )
		{
		}
	}
}
