/*
 * Plays out the end of a campaign battle on level 1_1 and checks the report sent to
 * "tollgate/pve/", the level's progress and counts, and the award window. End sets the selected
 * level, difficulty and star rank, stops time, builds the result board and runs Finish, which
 * waits for the board animation before dealing loot. End returns once the window opens or
 * "LevelSelect" loads. A win shows money, exp and part icons and offers to befriend the helper. A
 * loss shows a lose tip, and a refused reply opens no window.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class J11BattleResultTests
{
	/// <summary>
	/// The end of a campaign battle on level 1_1: the result board with its stars, and the start's award displayer with
	/// the window and icon prefabs; the game has stopped, the board plays, then the result is sent and the award window opens.
	/// </summary>
	static BattleResultManager End(GameRun run, string reply, bool win)
	{
		run.Start();
		Campaign.Load();
		run.server.Reply("tollgate/pve/", reply);
		Application.LoadLevel("MainGame");
		Engine.Frame();
		GlobalOption.gameMode = 0;
		GlobalOption.selectedLevel = LevelManager.singleTon.myLevelDic["1_1"];
		GlobalOption.selectedLevelDiffcult = 0;
		// Star rank 2 of 3 means the first two stars end with a reversed tween and the third does
		// not.
		GameManager.starRank = 2;
		// Time is stopped, as at the battle's end; leaving through the award window restores a
		// scale of 1.
		Time.timeScale = 0;
		var result = Engine.Spawn<BattleResultManager>();
		result.stars = Enumerable.Range(0, 3).Select(i => Engine.Spawn<TweenScale>().gameObject).ToArray();
		result.winBoardSpriteName = new[] { "Win_en", "Win_cn" };
		result.loseBoardSpriteName = new[] { "Lose_en", "Lose_cn" };
		result.StartCoroutine(Finish(result, win));
		Engine.RunUntil(() => AwardDisplayer.singleTon.curWindow || Application.loadedLevelName == "LevelSelect", 100);
		return result;
	}

	/// <summary>What GameManager.BattleResult does once the game has stopped.</summary>
	static IEnumerator Finish(BattleResultManager result, bool win)
	{
		// DealLootLogicAndDisplayHud starts only after DisplayAnim ends, so the request goes out
		// after the board has played.
		yield return result.StartCoroutine(result.DisplayAnim(win));
		result.StartCoroutine(result.DealLootLogicAndDisplayHud(win));
	}

	[Fact]
	public void J11_BattleResult()
	{
		using (var run = new GameRun())
		{
			GlobalOption.selectedFriend = new FriendData { userID = "u2", nickName = "Ally" };
			// Five parts keyed "20" to "24", all the same tank part.
			string parts = string.Join(",", Enumerable.Range(0, 5).Select(i => "\"" + (20 + i) + "\":{\"id\":\"TK-A\",\"lv\":\"1\"}"));
			var result = End(run, "{\"money_add\":\"120\",\"exp_add\":\"30\",\"parts\":{" + parts + "}}", true);

			Assert.Equal(new[] { true, true, false }, result.stars.Select(star => star.GetComponent<TweenScale>().mAmountPerDelta < 0));
			var sent = run.server.Last("tollgate/pve/").form;
			Assert.Equal("1", sent["iswin"]);
			// Difficulty 0 goes out as hard "1".
			Assert.Equal("1", sent["hard"]);
			Assert.Equal("1_1", sent["tollgate_id"]);
			Assert.Equal(1, GlobalOption.selectedLevel.thisLevelProgress);
			// One battle is spent from the level's count.
			Assert.Equal(4, GlobalOption.selectedLevel.theLevelBattleCountsRemain);

			var window = AwardDisplayer.singleTon.curWindow;
			Assert.Equal("战斗胜利", window.titleLabel.text);
			Assert.Equal("金钱 +120", window.textLabel[0].text);
			Assert.Equal("经验 +30", window.textLabel[1].text);
			var icons = window.itemsAnchor.GetComponentsInChildren<GenricIcon>();
			// Icons sit 100 apart, four to a row, so the fifth wraps to x 0 on the next row at y
			// -100.
			Assert.Equal(new[] { 0f, 100, 200, 300, 0 }, icons.Select(icon => icon.transform.localPosition.x));
			Assert.Equal(new[] { 0f, 0, 0, 0, -100 }, icons.Select(icon => icon.transform.localPosition.y));

			Engine.RunUntil(() => GameRun.PopupText != null, 5);
			// After the window opens, a popup offers to add the selected helper Ally, and "yes"
			// sends "friend/apply/" with his id.
			Assert.Equal("是否将Ally加为好友？", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("是");
			Engine.Frame();
			Assert.Equal("u2", run.server.Last("friend/apply/").form["fid"]);

			AwardDisplayer.singleTon.CloseWindow();
			Engine.RunUntil(() => Application.loadedLevelName == "LevelSelect", 20);
			Assert.Equal("LevelSelect", Application.loadedLevelName);
			Assert.Equal(1, Time.timeScale);
		}
	}

	[Fact]
	public void ALossShowsALoseTipAndTheLoseButton()
	{
		using (var run = new GameRun())
		{
			End(run, "{}", false);
			Assert.Equal("0", run.server.Last("tollgate/pve/").form["iswin"]);
			Assert.Equal(0, GlobalOption.selectedLevel.thisLevelProgress);
			var window = AwardDisplayer.singleTon.curWindow;
			Assert.Equal("战斗失败", window.titleLabel.text);
			// The tip is one of LoseTip_0 to LoseTip_20.
			Assert.Contains(window.gameTip.text, Enumerable.Range(0, 21).Select(i => LocLang.GetLocString("LoseTip_" + i)));
			Assert.NotEmpty(window.gameTip.text);
			Assert.True(window.loseButton.activeSelf);
			Assert.False(window.victoryButton.activeSelf);
		}
	}

	[Fact]
	public void ARefusedResultShowsNoWindowAndLeaves()
	{
		using (var run = new GameRun())
		{
			// A refusal rc leaves progress at 0 and goes straight to "LevelSelect".
			End(run, "{\"rc\":\"SpNotEnough\"}", true);
			Assert.Null(AwardDisplayer.singleTon.curWindow);
			Assert.Equal(0, GlobalOption.selectedLevel.thisLevelProgress);
			Assert.Equal("LevelSelect", Application.loadedLevelName);
		}
	}
}
