/*
 * Keeps a static table of warnings keyed by string, each with a minimum player level, a countdown,
 * a removal key and a scene that removes it. AddWarning registers a warning, Update counts down
 * those with a countdown, and CheckWarning reports a warning only once it exists, the player's
 * level is high enough and its countdown is over. RemoveWarning removes a warning only after its
 * countdown ends. Each scene load removes the warnings tied to that scene and records today's
 * visits to sensitive scenes in PlayerPrefs, which dayPass reads back. The singleton must exist
 * before ClearAll, or before AddWarning with a countdown, is called.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one warning; Update lowers remainTime directly on the stored object.
/// </summary>
[System.Serializable]
public class OneWarning {
	public string index;
	public string removeKey;
	public int avalibleLevel;
	public  double remainTime;
	public  string autoRemoveScene;
	/// <summary>
	/// autoRemoveScene comes in as object and is cast to string, so a value that is not null and
	/// not a string throws InvalidCastException.
	/// </summary>
	public OneWarning(string _index, string _removeKey,int _avalibleLevel, double _remainTime,object _autoRemoveScene) {
		index = _index;
		removeKey = _removeKey;
		avalibleLevel = _avalibleLevel;
		remainTime = _remainTime;
		autoRemoveScene = (string)_autoRemoveScene;
	}
}

[System.Serializable]
public class WarningManager : MonoBehaviour {
	[System.NonSerialized]
	public static WarningManager singleTon;
	//這裡放戒備
	[System.NonSerialized]
	public static Dictionary<string,OneWarning> warningDic = new Dictionary<string,OneWarning>();
	//這裡放需要倒數時間的戒備
	public List<string> warningsNeedCountDown = new List<string>();
	
	/// <summary>
	/// Day of the month loaded from PlayerPrefs in dayPass and compared with the current day.
	/// </summary>
	public int dataInt;
	/// <summary>
	/// Sensitive scene names visited today, joined into one string and tested with substring
	/// Contains.
	/// </summary>
	public string sceneString;
	/// <summary>
	/// Tested with string Contains, so any substring match counts as sensitive.
	/// </summary>
	public string sensiveScene;
	
	
	/// <summary>
	/// The first instance becomes the singleton and survives scene loads, and later copies destroy
	/// themselves, so only one countdown list stays in use.
	/// </summary>
	public  void Awake () {
		//如果已經有單子就把自己刪除
		if(!singleTon) {
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		}else{
			if(singleTon!= this) {
				Destroy (gameObject);
			}
		}
	}
	
	int i;
	public  void Update () {
		// Runs backwards so that RemoveAt(i) does not shift entries not yet visited.
		for(i=warningsNeedCountDown.Count-1 ; i >=  0 ; i--) {
			if(warningDic.ContainsKey(warningsNeedCountDown[i])) {
				//遞減
				warningDic[warningsNeedCountDown[i]].remainTime -= Timer.deltaRealTime;
				
				//倒完之後如果autoRemoveScene是現在的scene就移除掉然後再移除需要倒數戒備的記錄
				if(warningDic[warningsNeedCountDown[i]].remainTime < 0) {
					// An expired warning leaves the table only if its scene is the current one;
					// otherwise it stays with remainTime below zero.
					if(warningDic[warningsNeedCountDown[i]].autoRemoveScene == Application.loadedLevelName) {
						warningDic.Remove(warningsNeedCountDown[i]);
					}
					// The countdown ends either way, so the key stops being counted.
					warningsNeedCountDown.RemoveAt(i);
				}
			}else{
				// The warning was removed from the table elsewhere, so the countdown entry is
				// dropped.
				warningsNeedCountDown.RemoveAt(i);
			}
		}
	}
	//清除所有戒備
	public  static void ClearAll() {
		warningDic.Clear();
		singleTon.warningsNeedCountDown.Clear();
	}
	
	/// <summary>
	/// On each scene load, removes the warnings tied to that scene, then records a first visit
	/// today to a sensitive scene.
	/// </summary>
	public  void OnLevelWasLoaded  () {
		string sceneName = Application.loadedLevelName;
		// Keys are gathered first because removing from the dictionary during foreach throws.
		List<string> needRemove = new List<string>();
		foreach(KeyValuePair<string,OneWarning> pair in warningDic) {
			if(pair.Value.autoRemoveScene == sceneName) {
				needRemove.Add(pair.Key);
			}
		}
		if(needRemove.Count > 0) {
			for(i = 0 ; i < needRemove.Count ; i++) {
				// With an empty key, this removes only warnings whose countdown is over and that
				// have no removeKey of their own.
				RemoveWarning(needRemove[i]);
			}
		}
		
		if(sensiveScene.Contains(sceneName) && !sceneString.Contains(sceneName)) {
			sceneString += sceneName;
			// Stores today's day of the month under a key for this player, for dayPass to compare
			// later.
			PlayerPrefs.SetInt("WarningData"+PlayerData.singleTon.playerId,Timer.serverTimeToLocalTime.Day);
			PlayerPrefs.SetString("WarningScene"+PlayerData.singleTon.playerId,sceneString);
		}
	}
	
	//增加戒備
	public  static void AddWarning(string index) {
		// Example: AddWarning("X") registers a warning with no key, level 0 and no countdown,
		// which CheckWarning reports at once.
		AddWarning(index,string.Empty,0,0,string.Empty);
	}	
	public  static void AddWarning(string index, string removeKey,int avalibelLevel,double countDown, object autoRemoveScene) {
		//如果這個戒備已經存在先刪除記錄
		if(warningDic.ContainsKey(index)) {
			warningDic.Remove(index);
		}
		
		//如果CD小於等於0而且remove scene不為空而且目前scene就是remove scene，則不用設戒備
		if(countDown<=0 && !object.Equals(autoRemoveScene, string.Empty) && object.Equals(autoRemoveScene, Application.loadedLevelName)) {
			// The earlier entry was already removed above, so in this case the call acts as a
			// removal.
			return;
		}
		
		//用指定參數生成戒備物件
		OneWarning newWarning = new OneWarning(index, removeKey,avalibelLevel,countDown,autoRemoveScene);
		//登錄新戒備記錄
		warningDic[index] = newWarning;
		
		//如果cd> 0要加到需要倒數的記錄中
		if(countDown > 0) {
			// Uses the instance list, so the singleton must already exist.
			singleTon.warningsNeedCountDown.Add(index);
		}
	}

	//移除戒備
	public  static void RemoveWarning(string index){
		RemoveWarning(index,string.Empty);
	}
	public  static void RemoveWarning(string index,string removeKey){
		if(warningDic.ContainsKey(index)) {
			OneWarning warning = warningDic[index];
			//移除條件1，時間到了
			if(warning.remainTime > 0)	return;
			
			//移除條件2，所有的戒備都可以移除(removeKey挺內建的string.empty)
			//移除條件3，有指定的removeKey而且可以與記錄中的記錄相符
			if(string.IsNullOrEmpty(warning.removeKey) == true || warning.removeKey == removeKey) {
				// Removes when the warning has no key of its own, so any caller may remove it, or
				// when the given key matches.
				warningDic.Remove(index);
			}
		}
	}
	
	//檢查戒備
	public  static bool CheckWarning(string index) {
		if(PlayerData.singleTon) {
			//有設戒備嗎
			if(warningDic.ContainsKey(index) == false) 	return false;
			//等級不夠
			if(PlayerData.singleTon.playerLevel < warningDic[index].avalibleLevel)  	return false;
			//cd沒倒完
			if(warningDic[index].remainTime > 0)	return false;
			
			// Example: a level-16 warning whose countdown is over returns true for a player at
			// level 20.
			return true;
		}
		//沒SingleTON就一律可以移除戒備
		return false;
	}
	
	/// <summary>
	/// Needs PlayerData.singleTon. If the saved day is 3 and today is 4, the visit list is cleared,
	/// so the "NewSearch" warning is added again.
	/// </summary>
	public void dayPass () {
		dataInt = PlayerPrefs.GetInt("WarningData"+PlayerData.singleTon.playerId);
		sceneString = PlayerPrefs.GetString("WarningScene"+PlayerData.singleTon.playerId);
		
		if(dataInt != Timer.serverTimeToLocalTime.Day) {
			sceneString = string.Empty;
		}
		
		// Substring test on the joined scene names.
		if(!sceneString.Contains ("NewSearch")) {
			// No countdown and auto-removal on "NewSearch", so AddWarning registers nothing if the
			// player is in that scene now.
			AddWarning("NewSearch",string.Empty,16,0,"NewSearch");
		}
		
	}
}
