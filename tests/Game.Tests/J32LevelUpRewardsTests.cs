/*
 * Covers the level-up rewards list. LogInAtLevel25 sets gifts for levels 10, 20 and 30 and logs in
 * at level 25 with level 10 claimed. Open taps the opener and returns the rows under
 * levelAwardRoot, and Row picks one by name. The tests check each row's state, claim level 20,
 * raise the level to 30 through a refresh reply and claim that too. After the last claim, a new
 * opener button is gone a frame later. A refused claim keeps its row red and the warning on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J32LevelUpRewardsTests
{
	/// <summary>Starts, sets the config's level-up gifts (levels 10, 20, 30) and logs in at level 25 with level 10 claimed.</summary>
	static ChongJiJiangLiMessage LogInAtLevel25(GameRun run)
	{
		run.Start();
		// Level 20 lists two rewards, so its row gets two icons; the other levels get one each.
		ChongJiJiangLiMessage.award = JSON.ParseJSON("{\"10\":[[\"gem\",\"50\"]],\"20\":[[\"money\",\"1000\"],[\"sp\",\"10\"]],\"30\":[[\"gem\",\"100\"]]}");
		// At level 25 with 10 claimed, item10 is blue and claimed, item20 is red and claimable,
		// and item30 is blue and not reached.
		run.LogIn("\"level\":\"25\",\"lvup_recv\":[\"10\"]");
		return ChongJiJiangLiMessage.singleTon;
	}

	static LevelAwardDisplayer Row(ChongJiJiangLiMessage list, string name)
	{
		// Single throws if no row, or more than one row, has this name.
		return list.levelAwardRoot.GetComponentsInChildren<LevelAwardDisplayer>().Single(row => row.name == name);
	}

	static LevelAwardDisplayer[] Open(ChongJiJiangLiMessage list)
	{
		GameRun.Tap(Engine.Spawn<LevelUpAward>());
		// Two frames let the list build its rows before they are read.
		Engine.RunUntil(() => false, 2);
		return list.levelAwardRoot.GetComponentsInChildren<LevelAwardDisplayer>();
	}

	[Fact]
	public void J32_LevelUpRewards()
	{
		using (var run = new GameRun())
		{
			var list = LogInAtLevel25(run);
			Assert.True(WarningManager.CheckWarning("levelupgift"));

			var rows = Open(list);
			Assert.True(list.myCamera.activeSelf);
			Assert.Equal("冲级礼包", list.topLabel.text);
			Assert.Equal(new[] { "item10", "item20", "item30" }, rows.Select(row => row.name).OrderBy(name => name));
			Assert.Equal("等级达到[3AFFC0]20[-]", Row(list, "item20").label.text);
			Assert.Equal(new[] { 1, 2, 1 }, new[] { "item10", "item20", "item30" }.Select(name => Row(list, name).GetComponentsInChildren<GenricIcon>().Length));
			var claimed = Row(list, "item10");
			Assert.Equal(("smallbutton_blue", "已领取"), (claimed.buttonBG.spriteName, claimed.buttonLabel.text));
			var reached = Row(list, "item20");
			Assert.Equal(("smallbutton_red", "领取", true), (reached.buttonBG.spriteName, reached.buttonLabel.text, reached.buttonBG.collider.enabled));
			var above = Row(list, "item30");
			Assert.Equal(("smallbutton_blue", "未达到", false), (above.buttonBG.spriteName, above.buttonLabel.text, above.buttonBG.collider.enabled));

			run.server.Reply("activity/level/recv_award/", "{\"money\":\"3000\"}");
			reached.SendMessage("OnClickButton");
			Engine.RunUntil(() => reached.buttonLabel.text == "已领取", 20);
			Assert.Equal("20", run.server.Last("activity/level/recv_award/").form["award_lv"]);
			Assert.Equal("smallbutton_blue", reached.buttonBG.spriteName);
			// The reply's money value replaces the player's money, so it reads 3000.
			Assert.Equal(3000, PlayerData.singleTon.playerMoney);
			Assert.False(WarningManager.CheckWarning("levelupgift"));

			run.server.Reply("user/refresh/", "{\"level\":\"30\"}");
			var net = NetDatatransformer.singleTon;
			// Sends the refresh directly; the reply's level of 30 makes item30 reachable and turns
			// the warning back on.
			net.StartCoroutine(net.SendData("user/refresh/", new WWWForm(), new NetDataHash(), false));
			Engine.RunUntil(() => PlayerData.singleTon.playerLevel == 30, 10);
			Assert.True(WarningManager.CheckWarning("levelupgift"));

			above = Open(list).Single(row => row.name == "item30");
			Assert.True(above.buttonBG.collider.enabled);
			above.SendMessage("OnClickButton");
			Engine.RunUntil(() => above.buttonLabel.text == "已领取", 20);
			Assert.True(list.levelAwardPicDisappear);
			var button = Engine.Spawn<LevelUpAward>();
			Engine.Frame();
			// The opener spawned after the last claim is destroyed within a frame, and Unity's
			// destroyed-object check makes it compare as false.
			Assert.False(button);
		}
	}

	[Fact]
	public void ARefusedClaimLeavesTheRowRed()
	{
		using (var run = new GameRun())
		{
			var list = LogInAtLevel25(run);
			var reached = Open(list).Single(row => row.name == "item20");
			run.server.Reply("activity/level/recv_award/", "{\"rc\":\"AlreadyReceived\"}");
			reached.SendMessage("OnClickButton");
			Engine.RunUntil(() => false, 10);
			Assert.Equal(("smallbutton_red", "领取"), (reached.buttonBG.spriteName, reached.buttonLabel.text));
			// The refused claim changes nothing: the row keeps its red claim state and the warning
			// stays on.
			Assert.True(WarningManager.CheckWarning("levelupgift"));
		}
	}
}
