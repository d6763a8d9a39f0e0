/*
 * At Start, the label takes the static info string when it is non-empty. Otherwise the label keeps
 * its authored text.
 */
using UnityEngine;

[System.Serializable]
public class KefuNumber : MonoBehaviour {
	public UILabel label;
	
	[System.NonSerialized]
	public static string info;
	
	void Start () {
		if(!System.String.IsNullOrEmpty(info)) label.text = info;
	}
	
	void Update () {
	}

}
