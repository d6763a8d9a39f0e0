/*
 * Holds one opponent read from a server Hashtable; "element", "job" and "lv" must be numeric
 * strings, because int.Parse throws on null or non-numeric text.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;

[Serializable]
public class SeizeEquip
{
	public string uid;
	
	public string nameLabel;
	
	public int avatar;
	
	public int job;
	
	public int lv;
	
	public string show;
	
	public SeizeEquip(string id, Hashtable hash)
	{
		uid = id;
		nameLabel = hash["nickname"] as string;
		avatar = int.Parse(hash["element"] as string);
		job = int.Parse(hash["job"] as string);
		lv = int.Parse(hash["lv"] as string);
		show = hash["show"] as string;
	}
}
