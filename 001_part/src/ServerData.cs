/*
 * Describes one game server, built from a server-list hashtable entry.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ServerData {

	public string key;
	public string ipAddress;
	public string chatAddress;
	public string displayingName;
	public int silogan;

	public virtual void Inti(string _key, Hashtable data) {
		key = _key;
		ipAddress = "http://"+(data["game"] as string)+"/";
		chatAddress = (data["sfs"] as string);
		displayingName = (data["name"] as string);
		// int.Parse throws if "new" is missing or not numeric.
		silogan = int.Parse(data["new"] as string);
	}
}
