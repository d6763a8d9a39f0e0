/*
 * Loads a comma-separated word list from a text asset into a static array. CheckDirty reports the
 * first word found as a substring and shows a warning popup.
 */
using UnityEngine;
using System.Text.RegularExpressions;

[System.Serializable]
public class DirtyChecker : MonoBehaviour
{
	[System.NonSerialized]public static DirtyChecker singleTon;
	public TextAsset dirtyWordTextAsset;
	[System.NonSerialized]public static string[] dirtyWords;
	
	public void Awake()
	{
		if(!singleTon)
		{
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		} else if (singleTon!=this)	Destroy(gameObject); 
		
		// This runs on every instance, even one being destroyed, so the list comes from the last
		// Awake to run.
		dirtyWords = Regex.Split(dirtyWordTextAsset.text,",",RegexOptions.IgnoreCase);
		
	
	}
	
	public static bool CheckDirty(string str)
	{
		for(int i=0;i<dirtyWords.Length;i++)
		{
			if(str.Contains(dirtyWords[i]))
			{
				PopupManager.SetCallBack(null,string.Empty);
				PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("_InputDirty"),"OK");
				return true;
			}
		}
		
		return false;
	}
}
