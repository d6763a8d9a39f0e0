/*
 * Runs the boss-event screen: it fetches the current boss list, score and rank from the server,
 * builds one display row per event, and moves the player from level selection through ally
 * selection into battle. Start fetches events with GetCurEvents and then draws them with
 * StartLevelSelect; later refreshes (timed in Update or from the score window) run the same pair
 * through CloseBossBonusWindowUnitySuck. SelectLevel either claims a finished boss's reward or
 * checks parts and energy and stores the choice in GlobalOption, which StartAllieSelect and
 * ToBattle read. Energy is only spent in ToBattle, before the preprocess request, and a valid
 * reply loads the MainGame scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
#pragma warning disable 1591

[Serializable]
public class PveEventManager : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so it is only valid once this component has started.
	/// </summary>
	[NonSerialized]
	public static PveEventManager singleTon;
	[NonSerialized]
	public static float autoRefleshTime = 60;
	[NonSerialized]
	public static bool haveNewBoss;
	/// <summary>
	/// Seconds since the last GetCurEvents call; GetCurEvents sets it back to 0.
	/// </summary>
	public float curRefleshTime;
	[NonSerialized]
	public static float eventFinderBonus;
	[NonSerialized]
	public static float eventMvpBonus;
	[NonSerialized]
	public static float eventKillerBonus;
	public List<CurPveEvent> myEvents;
	public float myScore;
	public TextMesh campNameText;
	public GameObject levelSelectRoot;
	public Transform levelDisplayRoot;
	public UITable levelDisplayRootTable;
	public UIPanel levelDisplayPanel;
	/// <summary>
	/// Panel positions cached in Start and restored on every rebuild so each fresh list opens
	/// unscrolled.
	/// </summary>
	public Vector3 levelDisplayPanelPosition;
	public PveEventDisplayer levelDisplayPrefab;
	public TextMesh scoreTextMesh;
	public TextMesh ranktextMesh;
	public GameObject searchBossButton;
	public BossScoreWindow scoreWindow;
	public GameObject allieSelectRoot;
	public Transform allieDisplayRoot;
	public UITable allieDisplayRootTable;
	public UIPanel allieDisplayPanel;
	public Vector3 allieDisplayPanelPosition;
	public BattleAllieDisplayer allieDisplayPrefab;
	[NonSerialized]
	public static string CSNoAllie = "No allie available, do you want to fight alone?{l}暂无可提供支援的好友,是否孤军出战?";
	[NonSerialized]
	public static string CSYes = "Yes{l}是";
	[NonSerialized]
	public static string CSNo = "No{l}否";
	[NonSerialized]
	public static string CSCantReBattle = "There is no enemies left, please select another place.{l}此区域敌军已肃清，请指挥官改日再战。";
	[NonSerialized]
	public static string CSEnemyEscaped = "Enemy escaped.{l}敌军已经撤退。";
	[NonSerialized]
	public static string CSScore = "Score  {l}积分  ";
	[NonSerialized]
	public static string CSRank = "Rank  {l}排名  ";
	[NonSerialized]
	public static string CSNoRank = "N/A{l}未上榜";
	/// <summary>
	/// Loop counter shared by Update and several coroutines.
	/// </summary>
	private int i;

	public PveEventManager() {
		this.myEvents = new List<CurPveEvent>();
	}

	/// <summary>
	/// Panel positions are read before any scrolling so they record the initial layout; the level
	/// list is drawn only after the event request completes.
	/// </summary>
	public virtual IEnumerator Start()
	{
		PveEventManager.singleTon = this;
		this.levelDisplayPanelPosition = this.levelDisplayPanel.transform.localPosition;
		this.allieDisplayPanelPosition = this.allieDisplayPanel.transform.localPosition;
		GlobalOption.selectedFriend = null;
		GlobalOption.selectedLevelElite = false;
		yield return StartCoroutine_Auto(GetCurEvents());
		StartCoroutine_Auto(StartLevelSelect());
		GlobalOption.gameMode = 3;
	}

	/// <summary>
	/// Ticks every event each frame; once the timer reaches autoRefleshTime and the level screen is
	/// open without the score window, it starts a refresh.
	/// </summary>
	public virtual void Update()
	{
		if (myEvents.Count > 0)
		{
			i = 0;
			while (i < myEvents.Count)
			{
				myEvents[i].TicTac();
				i++;
			}
		}
		curRefleshTime += Time.deltaTime;
		if (!(curRefleshTime < PveEventManager.autoRefleshTime))
		{
			if (levelSelectRoot.activeSelf)
			{
				if (!scoreWindow.gameObject.activeSelf)
				{
					// GetCurEvents resets curRefleshTime to 0 before its first yield, so this
					// starts only one refresh rather than one per frame while the request is
					// pending.
					StartCoroutine_Auto(CloseBossBonusWindowUnitySuck());
				}
			}
		}
	}

	/// <summary>
	/// Clears myEvents first, so if the reply is invalid the list stays empty and StartLevelSelect
	/// shows the search button.
	/// </summary>
	public virtual IEnumerator GetCurEvents()
	{
		PveEventManager.haveNewBoss = false;
		curRefleshTime = 0;
		myEvents.Clear();
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("tollgate/boss/list/", form, resultHash, true));
		if (resultHash.isValid)
		{
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(resultHash.hash["boss"] as Hashtable);
			while (enumerator.MoveNext())
			{
				DictionaryEntry de = (DictionaryEntry)enumerator.Current;
				// Entries that creatCurEvent rejects come back as null and are skipped.
				CurPveEvent newCurEvent = PveEventManager.creatCurEvent(de);
				UnityRuntimeServices.Update(enumerator, de);
				if (newCurEvent != null)
				{
					myEvents.Add(newCurEvent);
				}
			}
			myScore = float.Parse(resultHash.hash["sorce"] as string);
			scoreTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(PveEventManager.CSScore) + myScore;
			ranktextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(PveEventManager.CSRank);
			i = int.Parse(resultHash.hash["arank"] as string);
			// A rank of 0 or below means the player is unranked, so the CSNoRank text is appended
			// instead of the number; a rank of 3 is appended as "3".
			if (i <= 0)
			{
				ranktextMesh.text += GlobalFormulaForEquipSystem.GetACutFormString(PveEventManager.CSNoRank);
			}
			else
			{
				ranktextMesh.text += i;
			}
		}
	}

	/// <summary>
	/// Rebuilds the level list from myEvents behind the loading animation and hides the ally
	/// screen.
	/// </summary>
	public virtual IEnumerator StartLevelSelect()
	{
		yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		levelSelectRoot.SetActive(true);
		allieSelectRoot.SetActive(false);
		PveEventDisplayer newLevelDisplay = null;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(levelDisplayRoot);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			UnityEngine.Object.Destroy(child.gameObject);
			UnityRuntimeServices.Update(enumerator, child);
		}
		// Destroy only takes effect at the end of the frame, so waiting one frame keeps the old
		// rows out of the table reposition below.
		yield return null;
		if (myEvents.Count > 0)
		{
			i = 0;
			while (i < myEvents.Count)
			{
				newLevelDisplay = (PveEventDisplayer)UnityEngine.Object.Instantiate(levelDisplayPrefab);
				newLevelDisplay.myTF.parent = levelDisplayRoot;
				newLevelDisplay.Inti(myEvents[i]);
				newLevelDisplay.gameObject.SetActive(true);
				i++;
			}
			// The search button appears only when there are no events to list.
			searchBossButton.SetActive(false);
		}
		else
		{
			searchBossButton.SetActive(true);
		}
		// Restoring the panel position and zeroing the clip offsets resets the scroll before the
		// table is laid out.
		levelDisplayPanel.transform.localPosition = levelDisplayPanelPosition;
		Vector4 clipRange = levelDisplayPanel.clipRange;
		clipRange.y = 0;
		levelDisplayPanel.clipRange = clipRange;
		clipRange = levelDisplayPanel.clipRange;
		clipRange.x = 0;
		levelDisplayPanel.clipRange = clipRange;
		levelDisplayRootTable.Reposition();
		StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
	}

	/// <summary>
	/// Three cases: a rewardable event claims its reward and opens the score window; an event with
	/// no time left shows an escape notice; otherwise the player's parts and energy are checked
	/// before ally selection.
	/// </summary>
	public virtual IEnumerator SelectLevel(CurPveEvent @event)
	{
		if (@event.canGetReward)
		{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			form.AddField("boss_no", @event.mykey);
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("tollgate/boss/reward/", form, resultHash, true));
			if (resultHash.isValid)
			{
				if (resultHash.hash.Contains("score_add"))
				{
					float finalScore = float.Parse(resultHash.hash["score_add"] as string);
					UnityScript.Lang.Array bonusTags = resultHash.hash["tag"] as UnityScript.Lang.Array;
					bool isFinder = default(bool);
					bool isMvp = default(bool);
					bool isKiller = default(bool);
					this.i = 0;
					// Any tag may appear in any order; each recognized one sets its flag, and
					// unknown tags are ignored.
					while (this.i < bonusTags.Count)
					{
						if (bonusTags[this.i] as string == "finder")
						{
							isFinder = true;
						}
						if (bonusTags[this.i] as string == "mvp")
						{
							isMvp = true;
						}
						if (bonusTags[this.i] as string == "killer")
						{
							isKiller = true;
						}
						this.i++;
					}
					scoreWindow.Inti(finalScore, isFinder, isMvp, isKiller);
				}
			}
		}
		else if (!(@event.leftTime > 0))
		{
			// Clearing the callback means dismissing this notice triggers nothing.
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(PveEventManager.CSEnemyEscaped), "OK");
		}
		else
		{
			LevelData level = @event.myLevelData;
			// Checks part slots 0, 1 and 2; the first failing slot ends the coroutine without
			// selecting the level.
			for (int i = 0; i < 3; i++)
			{
				if (!PlayerData.singleTon.ChekPartCountAvailible(i))
				{
					yield break;
				}
			}
			// Energy is only checked here; ToBattle consumes it later.
			if (!(PlayerData.singleTon.playerEnergy >= level.levelEnergyCost))
			{
				PlayerData.singleTon.PopLowEnergy();
				yield break;
			}
			// ToBattle reads these globals, so they must be set before ally selection starts.
			GlobalOption.selectEvent = @event;
			GlobalOption.selectedLevel = level;
			GlobalOption.selectedLevelDiffcult = 0;
			StartCoroutine_Auto(StartAllieSelect());
		}
	}

	public virtual IEnumerator StartAllieSelect()
	{
		yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		levelSelectRoot.SetActive(false);
		allieSelectRoot.SetActive(true);
		BattleAllieDisplayer newAllieDisplay = null;
		// The loading animation finishes before the helper list arrives, so the empty ally screen
		// is visible while the request runs.
		StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
		yield return StartCoroutine_Auto(FriendManager.singleTon.GetHelpersNew());
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(allieDisplayRoot);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			UnityEngine.Object.Destroy(child.gameObject);
			UnityRuntimeServices.Update(enumerator, child);
		}
		yield return null;
		if (FriendManager.singleTon.newResultFriendList.Count > 0)
		{
			i = 0;
			while (i < FriendManager.singleTon.newResultFriendList.Count)
			{
				newAllieDisplay = (BattleAllieDisplayer)UnityEngine.Object.Instantiate(allieDisplayPrefab);
				newAllieDisplay.myTF.parent = allieDisplayRoot;
				newAllieDisplay.Inti(FriendManager.singleTon.newResultFriendList[i]);
				newAllieDisplay.gameObject.SetActive(true);
				i++;
			}
			allieDisplayPanel.transform.localPosition = allieDisplayPanelPosition;
			Vector4 clipRange = allieDisplayPanel.clipRange;
			clipRange.y = 0;
			allieDisplayPanel.clipRange = clipRange;
			clipRange = allieDisplayPanel.clipRange;
			clipRange.x = 0;
			allieDisplayPanel.clipRange = clipRange;
			allieDisplayRootTable.Reposition();
		}
		else
		{
			// With no helpers, the two-button popup reports its chosen label back to
			// NoAllieConfirm.
			PopupManager.SetCallBack(gameObject, "NoAllieConfirm");
			PopupManager.CallPopupTwoButtons(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(PveEventManager.CSNoAllie, "{l}", GlobalOption.langIndex), GlobalFormulaForEquipSystem.GetACutFormString(PveEventManager.CSYes, "{l}", GlobalOption.langIndex), GlobalFormulaForEquipSystem.GetACutFormString(PveEventManager.CSNo, "{l}", GlobalOption.langIndex));
		}
	}

	/// <summary>
	/// Only the Yes label starts a solo battle; any other reply leaves the ally screen open.
	/// </summary>
	public virtual void NoAllieConfirm(string str)
	{
		if (str == GlobalFormulaForEquipSystem.GetACutFormString(PveEventManager.CSYes, "{l}", GlobalOption.langIndex))
		{
			StartCoroutine_Auto(ToBattle(null));
		}
	}

	public virtual void SelectAllie(FriendData allie)
	{
		StartCoroutine_Auto(ToBattle(allie));
	}

	/// <summary>
	/// allie is null for a solo battle; in that case no "fid" field is sent and no support data is
	/// applied.
	/// </summary>
	public virtual IEnumerator ToBattle(FriendData allie)
	{
		// A negative amount consumes energy; if the call returns false, nothing is sent and the
		// battle does not start.
		if (PlayerData.singleTon.AddOrConsumeEnergy(-GlobalOption.selectedLevel.levelEnergyCost))
		{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			if (allie != null)
			{
				form.AddField("fid", allie.userID);
				FriendManager.singleTon.RemoveFriendFromCache(allie);
			}
			form.AddField("boss_no", GlobalOption.selectEvent.mykey);
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("tollgate/boss/preprocess/", form, resultHash, true));
			if (resultHash.isValid)
			{
				GlobalOption.gameMode = 3;
				if (allie != null)
				{
					allie.SetSupportData((resultHash.hash["helper"] as Hashtable)["tank"] as Hashtable, resultHash.hash["helper"] as Hashtable);
					GlobalOption.selectedFriend = allie;
					// The helper counts as an ally unless the server's "is_friend" text contains
					// "false".
					if (((resultHash.hash["helper"] as Hashtable)["is_friend"] as string).Contains("false"))
					{
						GlobalOption.selectedFriend.isAllie = false;
					}
					else
					{
						GlobalOption.selectedFriend.isAllie = true;
					}
				}
				GlobalOption.gameMode = 3;
				// For a solo battle this stores null, clearing any earlier selection before the
				// MainGame scene loads.
				GlobalOption.selectedFriend = allie;
				StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("MainGame"));
			}
		}
	}

	public virtual void CloseBossBonusWindow()
	{
		StartCoroutine_Auto(CloseBossBonusWindowUnitySuck());
	}

	/// <summary>
	/// Fetches first and draws after, so the rebuilt list always reflects the new server data.
	/// </summary>
	public virtual IEnumerator CloseBossBonusWindowUnitySuck()
	{
		yield return StartCoroutine_Auto(GetCurEvents());
		StartCoroutine_Auto(StartLevelSelect());
	}

	/// <summary>
	/// Returns null unless the key is a non-empty string and the value is a Hashtable; the caller
	/// drops null entries.
	/// </summary>
	public static CurPveEvent creatCurEvent(DictionaryEntry entry)
	{
		if (string.IsNullOrEmpty(entry.Key as string) == false && entry.Value is Hashtable)
		{
			CurPveEvent curEvent = new CurPveEvent();
			curEvent.Inti(entry.Key as string, entry.Value as Hashtable);
			return curEvent;
		}
		return null;
	}

	public virtual void Main()
	{
	}
}
