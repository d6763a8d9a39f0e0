/*
 * Runs the post-battle result screen: it plays the win or lose animation, reports the outcome to a
 * server endpoint chosen by GlobalOption.gameMode, shows an award popup, and then loads a scene
 * chosen by that same mode. DisplayAnim handles the visuals. DealLootLogicAndDisplayHud sends the
 * result and, on a valid reply, queues the friend and boss-invite prompts and sets PreQuit as the
 * award window's callback. PreQuit either quits or, when the reply created a boss event, shows the
 * boss animation that leads to AskFightBoss and FightBoss. Quit and PreQuitWithIndex share the
 * quiting flag, so once either has started a scene load, later calls return at once.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Awake stores each new instance in the static singleTon, replacing any earlier one, and clears
/// bossEvent so Update stays idle until a server reply supplies a boss.
/// </summary>
[System.Serializable]
public class BattleResultManager : MonoBehaviour
{
	/// <summary>
	/// The single ton.
	/// </summary>
	[System.NonSerialized]
	public static BattleResultManager	singleTon;
	
	/// <summary>
	/// The win lose text.
	/// </summary>
	public UISprite winLoseBoard;
	
	public UISprite starBgBoard;
	public GameObject winLoseAnimator;

	/// <summary>
	/// Each of these is sent Play(false) at the very start of DisplayAnim. A missing receiver is
	/// ignored.
	/// </summary>
	public GameObject[]	otherAnimators;	
	/// <summary>
	/// Sent Play(true) only after the 1.2 second wait in DisplayAnim.
	/// </summary>
	public GameObject[]	finishAnimators;	
	/// <summary>
	/// Indexed from 0 up to GameManager.starRank - 1 on a PVE win, so it must hold at least that
	/// many entries.
	/// </summary>
	public GameObject[] stars;
	
	public GameObject 		hud;
	public GameObject		hudCloseButton;
	
	public UILabel[]	bonusLabel;
	
	public UILabel 			levelLabel;
	public UIFilledSprite 	hudLevelBar;
	public UIFilledSprite 	hudPvpBar;
	
	public LootPartDisplayer[]	loots;
	public bool					barRolling;
	
	public GameObject			lolLabel;
	
	public GameObject			levelUpGo;
	public UILabel				levelUpTitle;
	public TextMesh				levelUpInfo;
	public UISprite 			levelUpSprite;
	
	public GameObject			bossAnim;
	
	public GameObject			fightBossWindow;
	public TextMesh				fightBossNameLabel;
	public UILabel				fightBossInfoLabel1;
	public UILabel				fightBossInfoLabel2;
	
	public GameObject 			moneyIcon;
	public GameObject 			expIcon;
	public GameObject 			pvpExpIcon;
	
	/// <summary>
	/// Indexed by GlobalOption.langIndex. An index past the end falls back to element 0, so each
	/// array needs at least one entry.
	/// </summary>
	public string[]				winBoardSpriteName;
	public string[]				loseBoardSpriteName;
	
	public float 				curBar;
	public int					lastCurBar;
	public float 				finishBar;
	/// <summary>
	/// Set by the first call to Quit or PreQuitWithIndex. It is never reset here, so only one scene
	/// change can start from this screen.
	/// </summary>
	public bool					quiting;
	
	/// <summary>
	/// Set when the server reply holds a usable boss entry. PreQuit then shows bossAnim instead of
	/// leaving.
	/// </summary>
	public bool					bossComing;
	/// <summary>
	/// Null until DealLootLogicAndDisplayHud finds a boss in the reply. AskFightBoss and FightBoss
	/// read it without a null check, so they rely on it being set first.
	/// </summary>
	public CurPveEvent			bossEvent;
	
	public BossInviteWindow		inviteWindow;
	
	/// <summary>
	/// Shared loop counter for the loops in DisplayAnim. Each loop runs to completion between
	/// yields.
	/// </summary>
	private int					i;
	private int					j;
	private float				foo;
	private float				foo1;
	private float				foo2;
	
	public virtual void Awake()
	{
		singleTon = this;
		bossEvent = null;
	}	
	
	public virtual void Update()
	{
		// Each frame while a boss event exists, its timer is advanced with TicTac and the
		// escape-countdown label is rebuilt from ReturnTime.
		if (bossEvent != null)
		{
			bossEvent.TicTac();
			fightBossInfoLabel2.text = LocLang.GetLocString("Boss_Escape") + "\n" + bossEvent.ReturnTime();
		}
	}
	
	/// <summary>
	/// Plays in this order: start animators, choose and show the board sprite, play the sound, wait
	/// 1.2 s, finish animators, PVE stars, then wait 0.3 s. The board's OnClick message is sent
	/// after the sprite name is set, so the animation starts with the right board.
	/// </summary>
	public virtual IEnumerator DisplayAnim(bool isWin)
	{
		winLoseAnimator.SetActive(true);
		
		for(i = 0; i < otherAnimators.Length; ++ i)
			otherAnimators[i].SendMessage("Play", false, SendMessageOptions.DontRequireReceiver);

		if (isWin)
		{
			if (GlobalOption.langIndex < winBoardSpriteName.Length)
				winLoseBoard.spriteName = winBoardSpriteName[GlobalOption.langIndex];
			else
				winLoseBoard.spriteName = winBoardSpriteName[0];
			// Sound 6 is used for a win and sound 7 for a loss.
			AudioManager.PlaySound(6);
		}
		else
		{
			if (GlobalOption.langIndex < loseBoardSpriteName.Length)
				winLoseBoard.spriteName = loseBoardSpriteName[GlobalOption.langIndex];
			else
				winLoseBoard.spriteName = loseBoardSpriteName[0];
			AudioManager.PlaySound(7);
		}
		winLoseAnimator.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

		// Uses Timer.singleTon.WaitForRealSeconds rather than a plain WaitForSeconds.
		yield return StartCoroutine(Timer.singleTon.WaitForRealSeconds(1.2f));
		
		for(i = 0; i < finishAnimators.Length; ++ i)
			finishAnimators[i].SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
			
		if (GlobalOption.gameMode == (int)GameModes.PVE)
		{
			if (isWin)
			{
				// Stars only appear on a PVE win. For example, a starRank of 2 plays stars[0] and
				// stars[1].
				for(i = 0; i < GameManager.starRank; ++ i)
					stars[i].SendMessage("Play", false, SendMessageOptions.DontRequireReceiver);
			}	
		}
			
		yield return StartCoroutine(Timer.singleTon.WaitForRealSeconds(0.3f));
	}
	
	
	/// <summary>
	/// Builds one form per game mode, posts it with SendData into resultHash, then branches on
	/// whether the reply is valid. Field names and the format of the win flag differ by endpoint:
	/// an integer 1/0, "true"/"false", or "1"/"0".
	/// </summary>
	public virtual IEnumerator DealLootLogicAndDisplayHud(bool isWin)
	{
		// Modes 98 and 199 skip the server entirely and leave at once.
		if (GlobalOption.gameMode == 98 || GlobalOption.gameMode == 199)
		{
			Quit();
			yield break;
		}
		
		
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		if (GlobalOption.gameMode == (int)GameModes.PVE)
		{
			if (isWin)	form.AddField("iswin", 1);
			else		form.AddField("iswin", 0);
			
			// The server's difficulty is one above the local index, so index 0 is sent as 1.
			form.AddField("hard", GlobalOption.selectedLevelDiffcult + 1);
			
			if (!String.IsNullOrEmpty(GlobalOption.selectedLevel.levelIndex))
			{
				form.AddField("tollgate_id", GlobalOption.selectedLevel.levelIndex);
			}
			
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("tollgate/pve/", 
													   form, 
													   resultHash,
													   true,
													   true));
			
			if (resultHash.isValid)
			{
				if (isWin)
				{
					// The star count is difficulty + 1 capped at 3. Index 0 gives 1 star, index 2
					// gives 3, and index 5 also gives 3. It is applied only after a valid reply.
					GlobalOption.selectedLevel.SetStar(Mathf.Min(3, GlobalOption.selectedLevelDiffcult + 1));
					LevelManager.singleTon.CheckPlayable();
				}
			}
		}
		else if(GlobalOption.gameMode == 1)//pvp
		{
			if (isWin)	
			{
				form.AddField("is_win", "true");
				// The local win and loss counters change before the request, whatever the reply
				// turns out to be.
				PlayerData.singleTon.playerPvpWin += 1;
			}
			else		
			{
				form.AddField("is_win", "false");
				PlayerData.singleTon.playerPvpLose += 1;
			}
			
			form.AddField("eid", GlobalOption.selectedFriend.userID);
			
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("pvp/pvp/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}
		else if(GlobalOption.gameMode == 2)//event, raid
		{
			if (isWin)	form.AddField("iswin", 1);
			else		form.AddField("iswin", 0);
			
			if (!String.IsNullOrEmpty(GlobalOption.selectedLevel.levelIndex))
			{
				form.AddField("ins_id", GlobalOption.selectedLevel.levelIndex);
			}
				
			// This mode expects selectedLevel to be a RaidLevelData, because myDiff is read
			// through that cast.
			form.AddField("hard", (GlobalOption.selectedLevel as RaidLevelData).myDiff);
				
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("instance/submit/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}
		else if(GlobalOption.gameMode == 3)//pveEvent
		{
			// On a win the result field is "win". On a loss it carries the enemy HP string from
			// GameManager. The same string is applied to the local event, and the returned
			// vector's x and y are sent as hurt and hp.
			string newDamageStr = GameManager.singleTon.ExportEnemyHp();
			if (isWin)	form.AddField("result", "win");
			else		form.AddField("result", newDamageStr);
			Vector2 damageVector2 = GlobalOption.selectEvent.ApplyNewDamage(newDamageStr);
			form.AddField("boss_no", GlobalOption.selectEvent.mykey);
			form.AddField("hurt", damageVector2.x.ToString());
			form.AddField("hp", damageVector2.y.ToString());
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("tollgate/boss/fight/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}
		else if(GlobalOption.gameMode == 4)//pvpEvent
		{
			if (isWin)	
			{
				form.AddField("is_win", "true");
				PlayerData.singleTon.playerPvpWin += 1;
			}
			else		
			{
				form.AddField("is_win", "false");
				PlayerData.singleTon.playerPvpLose += 1;
			}
			
			form.AddField("actv_id", GlobalOption.selectPvpEvent.myKey);
			
			form.AddField("eid", GlobalOption.selectedFriend.userID);
			
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("pvp/actv/pvp/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}	
		else if(GlobalOption.gameMode == 5)//pvpEventRobot
		{
			if (isWin)	form.AddField("is_win", "true");
			else		form.AddField("is_win", "false");
			form.AddField("actv_id", GlobalOption.selectPvpEvent.myKey);
			form.AddField("eid", GlobalOption.selectedFriend.userID);
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("pvp/actv/pvp_robot/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}
		else if(GlobalOption.gameMode == 6)//eliteTollgate
		{
			if (isWin)	
			{
				form.AddField("iswin", 1);
				// Elite wins set 3 stars and refresh playability before the request is sent,
				// unlike PVE, which waits for a valid reply.
				GlobalOption.selectedLevel.SetStar(3);
				LevelManager.singleTon.CheckPlayable();
			}
			else		form.AddField("iswin", 0);
			
			if (!String.IsNullOrEmpty(GlobalOption.selectedLevel.levelIndex))
			form.AddField("tollgate_id", GlobalOption.selectedLevel.levelIndex);
	
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("tollgate/pve/elite/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}
		else if(GlobalOption.gameMode == 20)//GrabSlave
		{
			if (isWin)		form.AddField("is_win", "true");
			else			form.AddField("is_win", "false");
			form.AddField("eid", GlobalOption.selectedFriend.userID);
			// GlobalOption.setup1 and setup2 are generic slots filled by the scene that started
			// the battle. Their meaning depends on the mode: where, fid, eid, chip_id or cid.
			form.AddField("where", GlobalOption.setup1);
			
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("occupy/seize/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}
		else if(GlobalOption.gameMode == 21)//PunishSlave
		{
			if (isWin)		form.AddField("is_win", "true");
			else			form.AddField("is_win", "false");
			form.AddField("eid", GlobalOption.selectedFriend.userID);

			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("occupy/revolt/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}
		else if(GlobalOption.gameMode == 22)//RescueMaster
		{
			if (isWin)		form.AddField("is_win", "true");
			else			form.AddField("is_win", "false");
			form.AddField("fid", GlobalOption.setup1);
			form.AddField("eid", GlobalOption.setup2);

			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("occupy/save_slave/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}
		else if(GlobalOption.gameMode == 30)//dartDeliverAttack
		{
			if (isWin)		form.AddField("is_win", "true");
			else			form.AddField("is_win", "false");
			form.AddField("eid", GlobalOption.selectedFriend.userID);
		
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("escort/attack/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}
		else if(GlobalOption.gameMode == 31)//dartDeliverFight
		{
			if (isWin)		form.AddField("is_win", "true");
			else			form.AddField("is_win", "false");
			form.AddField("eid", GlobalOption.selectedFriend.userID);
			
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("escort/fight/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}
		else if(GlobalOption.gameMode == 32)//duobao
		{
			if (isWin)		form.AddField("is_win", "1");
			else			form.AddField("is_win", "0");
			form.AddField("chip_id", GlobalOption.setup1);
			form.AddField("enemy_id", GlobalOption.selectedFriend.userID);
			
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("activity/loot/chips/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}
		else if(GlobalOption.gameMode == 40)//UnionCityBattle
		{
			if (isWin)		form.AddField("iswin", "1");
			else			form.AddField("iswin", "0");
			form.AddField("cid", GlobalOption.setup1);
			
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("city/war/battle/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}
		else if(GlobalOption.gameMode == 13055)//activityBossBattle
		{
			// Boss damage is truncated to an int before it is sent.
			form.AddField("hurt", (int)(GameManager.singleTon.bossDamage));
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("activity/boss/fight/", 
													   form, 
													   resultHash,
													   true,
													   true));
		}
			
			
		// Treats a null hash the same as an invalid reply. It waits one frame, then leaves unless
		// UICamera.noFuckingControl is set, in which case the coroutine ends and the screen stays.
		if (resultHash.hash == null || !resultHash.isValid)
		{
			yield return null;
			if (!UICamera.noFuckingControl)
				Quit();
			else
				yield break;
		}
		else
		{
			// Boss entries are read only for players at level 10 or above. Each entry goes through
			// creatCurEvent, and the last non-null result becomes bossEvent.
			if (resultHash.hash.Contains("boss") && PlayerData.singleTon.playerLevel >= 10)
			{
				foreach(DictionaryEntry de in (resultHash.hash["boss"] as Hashtable))
				{
					CurPveEvent newCurEvent = PveEventManager.creatCurEvent(de);
					if (newCurEvent != null)
					{
						bossComing = true;
						bossEvent = newCurEvent;
					}
				}
			}
			
			// Only these modes start the friend prompt. The boss-invite prompt is always started
			// and checks its own mode.
			if (GlobalOption.gameMode == (int)GameModes.PVE ||
				GlobalOption.gameMode == 2 ||
				GlobalOption.gameMode == 3 ||
				GlobalOption.gameMode == 5)
				StartCoroutine(YieldAskFriend());
			StartCoroutine(YieldInviteFightBoss());
			
			// The callback is registered before the popup opens, so closing the award window calls
			// PreQuit.
			AwardDisplayer.SetCallBack(gameObject, "PreQuit");
			if (isWin)
				if (GlobalOption.gameMode == 32)
					AwardDisplayer.singleTon.PopWindow(LocLang.GetLocString("Award_BattleSuc"), LocLang.GetLocString("BattleResult_RobNoShard"));
				else
					AwardDisplayer.singleTon.PopWindow(LocLang.GetLocString("Award_BattleSuc"));
			else
				AwardDisplayer.singleTon.PopWindow(LocLang.GetLocString("Award_BattleLos"));
			
			TurtManager.singleTon.ReportTurtComplete("BattleComplete");
		}
	}
	
	/// <summary>
	/// Waits three frames, one fewer than YieldInviteFightBoss, so the friend prompt is requested
	/// first.
	/// </summary>
	public virtual IEnumerator YieldAskFriend()
	{
		yield return null;
		yield return null;
		yield return null;
		//AskFriendAdd
		
		if (GlobalOption.selectedFriend != null &&
			GlobalOption.gameMode != 5				&&
			!GlobalOption.selectedFriend.isAllie	&&
			!GlobalOption.selectedFriend.isTurtFriend)
		{
			PopupManager.SetCallBack(this.gameObject, "ConfirmFriendAdd");
			PopupManager.CallPopupTwoButtons("", 
			LocLang.GetLocString("Friend_AddAsk").Replace("{name}", 
												GlobalOption.selectedFriend.nickName), 
												LocLang.GetLocString("_Yes"),
												LocLang.GetLocString("_No"));
			// Set right after the prompt is shown, whatever the player answers.
			GlobalOption.selectedFriend.isAllie = true;//avoid same boss pve event
		}
	}
	
	/// <summary>
	/// The popup returns the button's text, so the check compares it with the localized Yes string.
	/// </summary>
	public virtual void ConfirmFriendAdd(String str)
	{
		if (str == LocLang.GetLocString("_Yes"))
			StartCoroutine(FriendManager.singleTon.SendInvite(GlobalOption.selectedFriend)); 
	}
	
	/// <summary>
	/// Waits four frames so it runs after YieldAskFriend's prompt. It prompts only in mode 3 when
	/// the selected event can be shared.
	/// </summary>
	public virtual IEnumerator YieldInviteFightBoss()
	{
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		
		if (GlobalOption.gameMode == 3 && GlobalOption.selectEvent.canShare)
		{
			PopupManager.SetCallBack(this.gameObject, "InviteFriendListener");
			PopupManager.CallPopupTwoButtons("", 
			LocLang.GetLocString("Boss_InviteFightBoss"), 
												LocLang.GetLocString("_Yes"),
												LocLang.GetLocString("_No"));
		}
	}
	
	/// <summary>
	/// After a Yes, posts the boss key to the share endpoint. Only a valid reply opens inviteWindow
	/// with the returned hash.
	/// </summary>
	public virtual IEnumerator InviteFriendListener(String str)
	{
		if (str == LocLang.GetLocString("_Yes"))
		{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			form.AddField("boss_no", GlobalOption.selectEvent.mykey);
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("tollgate/boss/share/", 
													   form, 
													   resultHash,
													   true,
													   true));
			if (resultHash.isValid)
				inviteWindow.Inti(resultHash.hash as Hashtable);
		}
	}
	
	//--------------------------------------------------------------------------
	// =============  barRolling
	//--------------------------------------------------------------------------
	
	public virtual void StartBarRolling()
	{
		barRolling = true;
	}
	
	
	//--------------------------------------------------------------------------
	// =============  closeLevelUp
	//--------------------------------------------------------------------------
	
	public virtual void CloseLevelUp()
	{
		levelUpGo.SetActive(false);
	}
	
	//--------------------------------------------------------------------------
	// =============  quit
	//--------------------------------------------------------------------------
	
	public virtual void PreQuit()
	{
		// With no pending boss, leaves at once. Otherwise it shows bossAnim, and the flow
		// continues through AskFightBoss.
		if (!bossComing)
			Quit();
		else
		{
			bossAnim.SetActive(true);
		}
	}
	
	/// <summary>
	/// Index 1 to 3 open PartManagement with storage type 0 to 2, 4 opens SkillManager, and 5 opens
	/// ItemBox. For example, index 4 with level unlock 6 locked calls Quit, which sets quiting, so
	/// the later quiting check returns. Index 7 also calls Quit and then returns the same way.
	/// </summary>
	public virtual void PreQuitWithIndex(int index)
	{
		if (index == 4 && !PlayerData.singleTon.CheckLevelUnlock(6))
			Quit();
		
		if (index >= 1 && index <= 5)
		{}
		else
			Quit();
			
		if (quiting)
			return;
		quiting = true;
		// Time.timeScale is reset to 1 before leaving, since the battle may have changed it.
		Time.timeScale = 1;
		
		if (index == 1)
		{
			PartManagementManager.stroageType = 0;
			NGUITapAndGoToAnotherScene.sceneKeyCode = "Factory_UpgradeSelect";
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PartManagement"));
		}
		else if(index == 2)
		{
			PartManagementManager.stroageType = 1;
			NGUITapAndGoToAnotherScene.sceneKeyCode = "Factory_UpgradeSelect";
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PartManagement"));
		}
		else if(index == 3)
		{
			PartManagementManager.stroageType = 2;
			NGUITapAndGoToAnotherScene.sceneKeyCode = "Factory_UpgradeSelect";
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PartManagement"));
		}
		else if(index == 4)
		{
			NGUITapAndGoToAnotherScene.sceneKeyCode = "Skill_Active";
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("SkillManager"));
		}
		else if(index == 5)
		{
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("ItemBox"));
		}
	}
	
	/// <summary>
	/// Maps the current game mode to its return scene. Any mode not listed, such as 199, goes to
	/// Menu.
	/// </summary>
	public virtual void Quit()
	{
		if (quiting)
			return;
		quiting = true;
		Time.timeScale = 1;
		
		if (GlobalOption.gameMode == (int)GameModes.PVE)
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("LevelSelect"));
		else if (GlobalOption.gameMode == 1)
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Pvp"));
		else if (GlobalOption.gameMode == 2)
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Event"));
		else if (GlobalOption.gameMode == 3)
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PveEventLevelSelect"));
		else if (GlobalOption.gameMode == 4 || GlobalOption.gameMode == 5)
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PvpEventLevelSelect"));
		else if (GlobalOption.gameMode == 6)
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Elite"));
		else if (GlobalOption.gameMode == 20 || GlobalOption.gameMode == 21 || GlobalOption.gameMode == 22)
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("GrabSlave"));
		else if (GlobalOption.gameMode == 30 || GlobalOption.gameMode == 31)
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("DartDelivery"));
		else if (GlobalOption.gameMode == 32)
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("DuoBao"));
		else if (GlobalOption.gameMode == 40)
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("UnionCityMap"));
		else if (GlobalOption.gameMode == 98)
		{
			// Mode 98 returns to GlobalOption.pacticeReturn when it is set, and to Menu otherwise.
			if (!String.IsNullOrEmpty(GlobalOption.pacticeReturn))
				StartCoroutine(ApplicationLoader.singleTon.LoadLevel(GlobalOption.pacticeReturn));
			else
				StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Menu"));
		}
		else if (GlobalOption.gameMode == 13055)
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("BossFightPrepare"));
		else
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Menu"));
	}
	
	//--------------------------------------------------------------------------
	// =============  inviteRing
	//--------------------------------------------------------------------------
	
	public virtual void AskFightBoss()
	{
		bossAnim.SetActive(false);
		
		// Fills the boss window from bossEvent. The name comes from its level data and the level
		// is put under a localized heading.
		fightBossNameLabel.text = bossEvent.myLevelData.GetLevelName();
	
		fightBossInfoLabel1.text = LocLang.GetLocString("Boss_Level") + "\n" + bossEvent.myLevel;
		
		fightBossWindow.SetActive(true);
	}
	
	public virtual void FightBoss()
	{
		// A boss whose leftTime has reached 0 or below cannot be fought and only produces a popup.
		if (bossEvent.leftTime <= 0)
		{
			// The callback is cleared so the OK button of this popup triggers nothing.
			PopupManager.SetCallBack(null, "");
			PopupManager.CallPopupOneButton("", 
			LocLang.GetLocString("Boss_Escaped"), 
												"OK");
			//Escaped
		}
		else
		{
			//energy
			if (PlayerData.singleTon.playerEnergy < bossEvent.myLevelData.levelEnergyCost)
			{
				// The check needs energy at least equal to the level's cost. Otherwise the
				// low-energy popup is shown and nothing else changes.
				PlayerData.singleTon.PopLowEnergy();
			}
			else
			{
				// Switches the global selection to this boss in mode 3 at difficulty 0 before
				// MainGame loads, so the next result screen submits it through the boss fight
				// endpoint.
				GlobalOption.gameMode = 3;
				GlobalOption.selectEvent = bossEvent;
				GlobalOption.selectedLevel = bossEvent.myLevelData;
				GlobalOption.selectedLevelDiffcult = 0;
				StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
			}
		}
	}
	
	//--------------------------------------------------------------------------
	// =============  MAIN	
	//--------------------------------------------------------------------------
	
	
	public virtual void Main(){}
}
