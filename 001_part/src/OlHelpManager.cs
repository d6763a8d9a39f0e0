/*
 * Loads and shows feedback messages from the server whenever the panel is enabled. Each message is
 * parsed into a TalkData, and the last fifteen entries are written into one label with colored
 * sender names and formatted dates. Send posts the input text and reloads the list when the reply
 * is valid. Reloading clears the list, label and input before the request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class OlHelpManager : MonoBehaviour {
	public List<TalkData> myTalkingList;
	public UILabel displayLabel;

	public UIInput myInput;
	
	/// <summary>
	/// Static, so this counter is shared by every instance and reused by both loops in RefleshData.
	/// </summary>
	[System.NonSerialized]
	public static int i;
	
	/// <summary>
	/// The list is created here so that RefleshData can clear it before any data arrives.
	/// </summary>
	public OlHelpManager () {
		myTalkingList = new List<TalkData>();
	}
	void OnEnable () {
		// Each enable starts a new request, so reopening the panel always refetches.
		StartCoroutine(RefleshData());
	}
	public virtual IEnumerator RefleshData () {
		myTalkingList.Clear();
		displayLabel.text = "";
		myInput.text = "";
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		// Waits for the request to finish, which fills resultHash.
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("feedback/show/",  form, resultHash,true));
		
		if(resultHash.isValid){
			UnityScript.Lang.Array rawArray = resultHash.hash["feedback"] as UnityScript.Lang.Array;
			
			// With 40 entries, reading starts at 25 and covers the last 15; with 10 entries, it
			// starts at 0.
			i = Mathf.Max(0, rawArray.length - 15);
			
			while(i < rawArray.length){
				TalkData newTalkData = new TalkData();
				newTalkData.Inti(rawArray[i] as UnityScript.Lang.Array);
				// Entries that fail to parse are skipped silently.
				if(newTalkData.isValid) myTalkingList.Add(newTalkData);
				++i;
			}
		}
		
		i = 0;
		while(i < myTalkingList.Count){
			// GM messages get a cyan sender name and all other senders yellow, using inline color
			// tags that end with [-].
			if(myTalkingList[i].sender != "GM") displayLabel.text += "[ffff00]" + myTalkingList[i].sender + "[-]  ";
			else displayLabel.text += "[00ffff]" + myTalkingList[i].sender + "[-]  ";
			
			// The date is shown in grey, in two-digit-year form.
			displayLabel.text += "[888888]" + myTalkingList[i].date.ToString("yy-MM-dd HH:mm:ss") + "[-]\n";
			displayLabel.text += myTalkingList[i].msg +"\n\n";
			++i;
		}
	}

	public virtual IEnumerator Send(){
		// An empty input sends nothing.
		if(!string.IsNullOrEmpty(myInput.text)){
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			form.AddField("feedback",myInput.text);
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("feedback/submit/",  form, resultHash,true));
			// A valid reply triggers a reload, which also clears the input field.
			if(resultHash.isValid)StartCoroutine(RefleshData());
		}
	}

}
