/*
 * Hand test screen for the JSON helpers with two text areas. Parse reads the upper text into a
 * Hashtable, logs its key count and keys, and writes the re-serialized JSON into the lower area.
 * Serialize builds a fixed nested sample and shows its JSON.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[System.Serializable]
public class JSONTest : MonoBehaviour
{
	public string textBefore;
	public	string textAfter;

	int i;
	int j;
	public JSONTest()
	{
	    this.textBefore = string.Empty;
	   	this.textAfter = string.Empty;
	}
	
	public virtual void OnGUI ()
	{
		this.textBefore = GUI.TextField(new Rect(0, 0, Screen.width, 0.45f * Screen.height), this.textBefore);
		if (GUI.Button(new Rect(0, 0.45f * Screen.height, 0.5f * Screen.width, 0.1f * Screen.height), "Parse"))
		{
			Hashtable ht = JSON.ParseJSON(this.textBefore);
			Debug.Log("Keys : " + ht.Keys.Count);
			foreach (DictionaryEntry key in ht)
			{
				print(key.Key);
			}
			this.textAfter = JSONUtils.HashtableToJSON(ht);
		}
		if (GUI.Button(new Rect(0.5f * Screen.width, 0.45f * Screen.height, 0.5f * Screen.width, 0.1f * Screen.height), "Serialize"))
		{
			this.SerializeObject();
		}
		// The returned text is discarded, so edits in the lower area are overwritten by textAfter
		// on the next OnGUI pass.
		GUI.TextField(new Rect(0, 0.55f * Screen.height, Screen.width, 0.45f * Screen.height), this.textAfter);
	}
	
	public virtual void SerializeObject ()
	{
		Hashtable studentInfo = new Hashtable();
		studentInfo.Add("ID", "001");
		Hashtable data = new Hashtable();
		data.Add("Name", "ShabiDou");
		data.Add("Age", 25);
		data.Add("Sex", "???");
		// A UnityScript array is used so the serializer emits a JSON array nested inside the data
		// object.
		UnityScript.Lang.Array songs = new UnityScript.Lang.Array();        
		songs.Add("Small Song");
		songs.Add("Big Song");
		songs.Add("Old Song");
		data.Add("Wife",songs);
		studentInfo.Add("Data",data);

		this.textAfter = JSONUtils.HashtableToJSON(studentInfo);
	}
	
}
