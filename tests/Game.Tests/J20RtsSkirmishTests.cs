/*
 * Walks the skirmish setup screen through its four step groups by message. After each step it
 * checks which group is on and what the choice wrote to GlobalOption, then confirms into the
 * MainGame scene. The second test gives the player fewer industry points than the army needs and
 * expects a popup and no scene change.
 */
using UnityEngine;
using Xunit;

public class J20RtsSkirmishTests
{
	/// <summary>The skirmish screen, with the player's army of one "TK-A" (10 industry points) under the given capacity.</summary>
	static RtsModeManager Screen(GameRun run, int ip)
	{
		run.Start();
		Campaign.Load();
		Campaign.Army(1);
		PlayerData.singleTon.playerIpFromNet = ip;
		return Engine.Spawn<RtsModeManager>();
	}

	/// <summary>Which of the four step groups are on.</summary>
	static bool[] Groups(RtsModeManager rts)
	{
		// The order is faction, difficulty, commander, confirm, matching the arrays asserted
		// below.
		return new[] { rts.factionSelectGroup.activeSelf, rts.diffcultSelectGroup.activeSelf, rts.commanderSelectGroup.activeSelf, rts.commanderConfirmGroup.activeSelf };
	}

	[Fact]
	public void J20_RtsSkirmish()
	{
		using (var run = new GameRun())
		{
			var rts = Screen(run, 100);
			Assert.Equal(new[] { true, false, false, false }, Groups(rts));
			rts.SendMessage("SelectFaction", "Allie");
			Assert.Equal("Allie", GlobalOption.setup1);
			Assert.Equal(new[] { false, true, false, false }, Groups(rts));
			rts.SendMessage("SelectDiffcult", 1);
			Assert.Equal(1, GlobalOption.selectedLevelDiffcult);
			Assert.Equal(new[] { false, false, true, false }, Groups(rts));
			rts.SendMessage("SelectCommander", 0);
			Assert.Equal(new[] { false, false, true, true }, Groups(rts));
			rts.SendMessage("CloseCommanerConfirm");
			Assert.Equal(new[] { false, false, true, false }, Groups(rts));
			rts.SendMessage("BackFromSelectCommander");
			Assert.Equal(new[] { false, true, false, false }, Groups(rts));
			rts.SendMessage("BackFromSelectDiffcult");
			Assert.Equal(new[] { true, false, false, false }, Groups(rts));

			// Confirm is sent while the faction group is showing again, and the scene still
			// changes to MainGame.
			rts.SendMessage("CommanderConfirm");
			Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 40);
			Assert.Equal(199, GlobalOption.gameMode);
			Assert.Equal("MainGame", Application.loadedLevelName);
		}
	}

	[Fact]
	public void AnArmyOverTheIndustryPointsPopsAndStays()
	{
		using (var run = new GameRun())
		{
			// A capacity of 5 is below the 10 points that the one-tank army needs.
			var rts = Screen(run, 5);
			rts.SendMessage("CommanderConfirm");
			Engine.RunUntil(() => false, 20);
			Assert.Equal("部队所需领导力超过上限。", GameRun.PopupText);
			Assert.NotEqual("MainGame", Application.loadedLevelName);
		}
	}
}
