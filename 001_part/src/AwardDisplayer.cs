/*
 * Turns a reward Hashtable into itemDic and shows it in a window cloned from a prefab, using one
 * instance kept across scenes. GenerateItemList must run before PopWindow, which hands itemDic and
 * the two levels to AwardWindow.Inti. Keys start with a group number such as 00_ or 30_. Values
 * are either a "Name_amount" string or the item, equipment or shard object itself. SetCallBack
 * stores a static target and method name; either close method sends that message once and then
 * clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class AwardDisplayer : MonoBehaviour
{
	[NonSerialized]
	public static AwardDisplayer singleTon;
	public Dictionary<string, object> itemDic;
	public float oldLevel;
	public float newLevel;
	public GameObject myCamera;
	public AwardWindow windowPrefab;
	public GenricIcon itemPrefab;
	public AwardWindow curWindow;
	public GameObject levelupWindowGroup;
	public TextMesh levelupWindowText;
	[NonSerialized]
	public static GameObject reportGameobject;
	[NonSerialized]
	public static string reportFunction;
	private int i;
	public AwardDisplayer()
	{
		this.itemDic = new Dictionary<string, object>();
	}
	public virtual void Start()
	{
		// A later copy removes only this component and leaves its GameObject in place.
		if ((singleTon!=null)) Destroy(this); 
		else 
		{
			DontDestroyOnLoad(this.gameObject);
			singleTon = this;
		}
	}
	public virtual void GenerateItemList(Hashtable hash, float _oldLevel, float _newLevel)
	{
		this.itemDic.Clear();
		this.oldLevel = _oldLevel;
		this.newLevel = _newLevel;
		string key = null;
		int val;
		val = default(int);
		if (hash.ContainsKey("money_add"))
		{
			// Values are read as strings; a missing or non-string value makes int.Parse throw.
			// Money, gem, exp and score entries appear only for amounts of 1 or more.
			val = int.Parse(hash["money_add"] as string);
			if ((val >= 1))
			{
				key = "00_Money";
				itemDic[key] = (string)(("Money_" + val));
			}
		}
		if (hash.ContainsKey("gem_add"))
		{
			val = int.Parse(hash["gem_add"] as string);
			if (val >= 1)
			{
				key = "01_Gem";
				itemDic[key] = (string)(("Gem_" + val));
			}
		}
		if (hash.ContainsKey("exp_add"))
		{
			val = int.Parse(hash["exp_add"] as string);
			if (val >= 1)
			{
				key = "10_Exp";
				itemDic[key] = (string)(("Exp_" + val));
			}
		}
		if (hash.ContainsKey("score_add"))
		{
			val = int.Parse(hash["score_add"] as string);
			if (val >= 1)
			{
				key = "11_Score";
				itemDic[key] = (string)(("Score_" + val));
			}
		}
		if (hash.ContainsKey("elo_chg"))
		{
			// elo_chg, badge_chg and dkp_chg are kept even when zero or negative. elo_chg replaces
			// any score_add entry under the same key: score_add "30" with elo_chg "-5" leaves
			// "Score_-5".
			val = int.Parse(hash["elo_chg"] as string);
			key = "11_Score";
			itemDic[key] = (string)(("Score_" + val));
		}
		if (hash.ContainsKey("badge_chg"))
		{
			val = int.Parse(hash["badge_chg"] as string);
			key = "12_Badge";
			itemDic[key] = (string)(("Badge_" + val));
		}
		if (hash.ContainsKey("dkp_chg"))
		{
			val = int.Parse(hash["dkp_chg"] as string);
			key = "13_Dkp";
			itemDic[key] = (string)(("Dkp_" + val));
		}
		if (hash.ContainsKey("props"))
		{
			foreach (DictionaryEntry item in (hash["props"] as Hashtable))
			{
				// Every prop key must exist in ItemManager's dictionary, or the lookup throws.
				key = "20_item_" + ItemManager.singleTon.myItemDic[(string) item.Key].key;
				itemDic[key] = ItemManager.singleTon.myItemDic[(string) item.Key];
			}
		}
		if (hash.ContainsKey("parts"))
		{
			List<EquipInstance> cur = RandomEquipManager.ImportEquips(hash["parts"] as Hashtable);
			// The body builds the key and the loop step stores the equip. The index suffix keeps
			// entries of equal rarity apart, for example rarity plus 0 and rarity plus 1.
			for (i=0; i < cur.Count; itemDic[key] = cur[i], i++) key = "30_Equip_"+cur[i].GetRarityString(true)+i;
		}
		if (hash.ContainsKey("chips"))
		{
			foreach (DictionaryEntry chip in (hash["chips"] as Hashtable))
			{
				if (PlayerData.singleTon.partShardsDic.ContainsKey(chip.Key as string) && PlayerData.singleTon.partShardsDic[chip.Key as string].myShardLastChange > 0)
				{
					// Only shards already in partShardsDic with a positive last change are shown.
					// The key holds only the rarity, so a later shard of the same rarity replaces
					// an earlier one.
					key = "31_Shard_" + PlayerData.singleTon.partShardsDic[chip.Key as string].myShardType.GetRarityString(true);
					itemDic[key] = PlayerData.singleTon.partShardsDic[chip.Key as string];
				}
			}
		}
	}
	public virtual void PopWindow(string title)
	{
		this.PopWindow(title, string.Empty);
	}
	public virtual void PopWindow(string title, string bullShit)
	{
		// Only one window is open at a time; a call made while one is open is dropped.
		if ((curWindow!=null)) return;
		myCamera.SetActive(true);
		curWindow = (AwardWindow) (GameObject.Instantiate(windowPrefab));
		curWindow.gameObject.SetActive(true);
		curWindow.transform.parent = windowPrefab.transform.parent;
		curWindow.transform.localScale = windowPrefab.transform.localScale;
		curWindow.transform.localPosition = windowPrefab.transform.localPosition;
		StartCoroutine(curWindow.Inti(title, this.itemDic, oldLevel, newLevel, bullShit));
	}
	public virtual void CloseWindow()
	{
		// With no open window this returns before touching the camera or the callback.
		if ((this.curWindow!=null)) Destroy(this.curWindow.gameObject);
		else return;
		myCamera.SetActive(false);
		if ((reportGameobject!=null && !((string.IsNullOrEmpty(reportFunction)))))
		{
			reportGameobject.SendMessage(reportFunction, SendMessageOptions.DontRequireReceiver);
			reportGameobject = null;
			reportFunction = string.Empty;
		}
	}
	public virtual void CloseWindowWithIndex(int index)
	{
		if ((curWindow!=null)) Destroy(this.curWindow.gameObject);
		myCamera.SetActive(false);
		if ((reportGameobject!=null && !((string.IsNullOrEmpty(reportFunction)))))
		{
			// Sends the stored name plus WithIndex, with index as the argument; for example
			// "OnAward" becomes "OnAwardWithIndex". Unlike CloseWindow, this runs even when no
			// window is open.
			reportGameobject.SendMessage(reportFunction + "WithIndex", index, SendMessageOptions.DontRequireReceiver);
			reportGameobject = null;
			reportFunction = string.Empty;
		}
	}
	public virtual void PopLevelUpWindow()
	{
		levelupWindowGroup.transform.parent.gameObject.SetActive(true);
		this.levelupWindowText.text = PlayerData.singleTon.GetLevelUpInfo(true);
		// Reset and then Play(true) go to the group's components; DontRequireReceiver avoids an
		// error when none of them handles the message.
		levelupWindowGroup.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
		levelupWindowGroup.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
	}
	public virtual void CloseLevelUp()
	{
		levelupWindowGroup.transform.parent.gameObject.SetActive(false);
	}
	public static void SetCallBack(GameObject obj, string func)
	{
		reportGameobject = obj;
		reportFunction = func;
	}
}
