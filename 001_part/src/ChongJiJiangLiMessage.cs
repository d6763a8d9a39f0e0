/*
 * Keeps one lasting instance that manages a list of level rewards. The static award table maps
 * numeric level keys to reward arrays, received lists the levels already claimed, and
 * myTempShowLevelInt holds levels claimed since the last ClearTemp. openLevelAwardWindow rebuilds
 * showLevelInt and levelAwardDatas from award, starts a coroutine that replaces the rows with one
 * LevelAwardDisplayer per entry, and shows the camera. RedPoidShow compares the number of levels
 * reached with the number claimed to add or remove the "levelupgift" warning, and
 * LevelAwardDisplayer calls it after a successful claim.
 */
using System;
using Boo.Lang.Runtime;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using UnityRuntimeServices = UnityScript.Lang.UnityRuntimeServices;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class ChongJiJiangLiMessage : MonoBehaviour
{
	[NonSerialized]
	public static ChongJiJiangLiMessage singleTon;
	
	[NonSerialized]
	public static Hashtable award;
	
	[NonSerialized]
	public static UnityScript.Lang.Array received;
	
	public GameObject myCamera;
	
	public UILabel topLabel;
	
	public List<LevelAward> levelAwardDatas = new List<LevelAward>();
	
	public List<int> showLevelInt = new List<int>();
	
	/// <summary>
	/// Added to received's length so that a claim made in this session counts before received is
	/// refreshed.
	/// </summary>
	public List<int> myTempShowLevelInt = new List<int>();
	
	public UnityScript.Lang.Array AlreadyReceiveLevel = new UnityScript.Lang.Array();
	
	public bool levelAwardPicDisappear;
	
	public Vector3 levelAwardPanelPosition;
	
	public Transform levelAwardRoot;
	
	public UITable levelAwardTable;
	
	public UIPanel levelAwardPanel;
	
	public LevelAwardDisplayer levelAwardPrefab;
	
	public virtual void Awake()
	{
		// The first instance becomes singleTon and survives scene loads; any later copy destroys
		// its own GameObject.
		if (!singleTon)
		{
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public virtual void openLevelAwardWindow()
	{
		// The data and rows are rebuilt before the camera is switched on, so the window never
		// shows stale data.
		initButtonAndIcon();
		myCamera.SetActive(true);
	}
	
	public virtual void closeLevelAwardWindow()
	{
		myCamera.SetActive(false);
	}
	
	public virtual void updataLevelValue()
	{
		RedPoidShow();
	}
	
	public static void ClearTemp()
	{
		if ((bool)singleTon)
		{
			singleTon.myTempShowLevelInt.Clear();
		}
	}
	
	public virtual void RedPoidShow()
	{
		int num = 0;
		if (received == null)
		{
			return;
		}
		RedPoidInit();
		// Counts the listed reward levels that the player has reached.
		for (int i = 0; i < showLevelInt.Count; i++)
		{
			if (showLevelInt[i] <= PlayerData.singleTon.playerLevel)
			{
				num++;
			}
		}
		// Example: award levels 5, 10 and 15 with player level 12 give num 2; with one received
		// and none in temp, 2 > 1 adds the warning; after level 10 is claimed, temp holds 1 and 2
		// > 2 fails, so the warning is removed.
		if (num > (received as UnityScript.Lang.Array).length + myTempShowLevelInt.Count)
		{
			WarningManager.AddWarning("levelupgift", string.Empty, 0, 0f, string.Empty);
		}
		else
		{
			WarningManager.RemoveWarning("levelupgift");
		}
		// Set once every listed level is claimed; this code only ever sets it to true.
		if (showLevelInt.Count == (received as UnityScript.Lang.Array).length + myTempShowLevelInt.Count)
		{
			levelAwardPicDisappear = true;
		}
	}
	
	public virtual void RedPoidInit()
	{
		// Rebuilt from award on every call; if award is null the list stays empty, num stays 0 and
		// the warning is removed.
		showLevelInt.Clear();
		if (award != null)
		{
			System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(award);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (!(current is DictionaryEntry))
				{
					current = RuntimeServices.Coerce(current, typeof(DictionaryEntry));
				}
				DictionaryEntry dictionaryEntry = (DictionaryEntry)current;
				LevelAward item = new LevelAward();
				object key = dictionaryEntry.Key;
				if (!(key is string))
				{
					key = RuntimeServices.Coerce(key, typeof(string));
				}
				// int.Parse throws if a key is not numeric text.
				showLevelInt.Add(int.Parse((string)key));
				UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			}
		}
	}
	
	public virtual void initButtonAndIcon()
	{
		topLabel.text = LocLang.GetLocString("yao_chongJiLiBao");
		levelAwardDatas.Clear();
		showLevelInt.Clear();
		if (award != null)
		{
			System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(award);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (!(current is DictionaryEntry))
				{
					current = RuntimeServices.Coerce(current, typeof(DictionaryEntry));
				}
				DictionaryEntry dictionaryEntry = (DictionaryEntry)current;
				LevelAward levelAward = new LevelAward();
				// A key that is not a string reaches LevelAward as null here, because of the "as"
				// cast.
				levelAward.LevelAwardNew(dictionaryEntry.Key as string, dictionaryEntry.Value as UnityScript.Lang.Array);
				UnityRuntimeServices.Update(enumerator, dictionaryEntry);
				levelAwardDatas.Add(levelAward);
				object key = dictionaryEntry.Key;
				if (!(key is string))
				{
					key = RuntimeServices.Coerce(key, typeof(string));
				}
				showLevelInt.Add(int.Parse((string)key));
				UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			}
		}
		StartCoroutine(LevelAwardList());
	}
	
	public virtual System.Collections.IEnumerator LevelAwardList()
	{
		LevelAwardDisplayer newDisplay = null;
		// Clears the old rows first so that reopening the window does not duplicate them.
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(levelAwardRoot);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			Transform child = (Transform)current;
			UnityEngine.Object.Destroy(child.gameObject);
			UnityRuntimeServices.Update(enumerator, child);
		}
		// Unity's Destroy takes effect at the end of the frame, so waiting one frame keeps the old
		// children out of the table's Reposition.
		yield return null;
		System.Collections.IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(levelAwardDatas);
		while (enumerator2.MoveNext())
		{
			object current2 = enumerator2.Current;
			if (!(current2 is LevelAward))
			{
				current2 = RuntimeServices.Coerce(current2, typeof(LevelAward));
			}
			LevelAward Data = (LevelAward)current2;
			newDisplay = (LevelAwardDisplayer)UnityEngine.Object.Instantiate(levelAwardPrefab);
			// Parenting under levelAwardRoot is what lets levelAwardTable lay out the new rows.
			newDisplay.transform.parent = levelAwardRoot;
			newDisplay.Inti(Data);
			UnityRuntimeServices.Update(enumerator2, Data);
			newDisplay.gameObject.SetActive(true);
		}
		// Resets the panel position and zeroes the clip centre so the list reopens at its stored
		// start position.
		levelAwardPanel.transform.localPosition = levelAwardPanelPosition;
		Vector4 clipRange = levelAwardPanel.clipRange;
		clipRange.y = 0;
		levelAwardPanel.clipRange = clipRange;
		Vector4 clipRange2 = levelAwardPanel.clipRange;
		clipRange2.x = 0;
		levelAwardPanel.clipRange = clipRange2;
		levelAwardTable.Reposition();
	}
	
	public virtual void Main()
	{
	}
}
