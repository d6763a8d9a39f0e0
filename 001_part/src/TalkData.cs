/*
 * Holds one feedback message: its sender, time and text. It is filled from a raw array of date
 * string, sender and message, and isValid is set only when parsing succeeds.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TalkData {
	public string sender;
	public DateTime date;
	public string msg;
	public bool isValid;
	
	public virtual void Inti (UnityScript.Lang.Array data)  {
		isValid = false;
		// A null array or one with fewer than three entries leaves isValid false.
		if(data == null || data.length < 3) return;
		try {
			// If the first entry is not a string or does not match the dash-separated pattern, the
			// exception is logged and isValid stays false.
			this.date = DateTime.ParseExact(data[0] as string,"yyyy-MM-dd-HH-mm-ss",null);
			this.sender = data[1] as string;
			this.msg = data[2] as string;
			isValid = true;
		} catch (Exception e) {
			Debug.Log(e);
		}
	}
}
