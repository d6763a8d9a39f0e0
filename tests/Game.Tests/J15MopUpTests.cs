/*
 * Tests the mop-up panel. Panel sets the buy cost, fuel and gems, queues an info reply with the
 * income of one run, and waits until the run counter is filled. The test then changes the count,
 * runs the mop-up and buys more runs, checking the times field of each request.
 */
using UnityEngine;
using Xunit;

public class J15MopUpTests
{
	/// <summary>The mop-up panel with its labels, once it has the income of one run.</summary>
	static SearchManager Panel(GameRun run, string remain)
	{
		run.Start();
		SearchManager.buyTimeCost = 5;
		PlayerData.singleTon.playerEnergy = 50;
		PlayerData.singleTon.playerGem = 100;
		run.server.Reply("tollgate/mopup/info/", "{\"exp_earning\":\"12\",\"money_earning\":\"100\",\"sp_expend\":\"5\",\"remain_times\":\"" + remain + "\"}");
		var search = Engine.Spawn<SearchManager>();
		Engine.RunUntil(() => search.searchLabel.text != "", 20);
		return search;
	}

	[Fact]
	public void J15_MopUp()
	{
		using (var run = new GameRun())
		{
			var search = Panel(run, "7");
			Assert.Equal("1", search.searchLabel.text);
			Assert.Equal("消耗油料  5", search.searchIncomeLabel_1.text);
			Assert.Equal("获得金钱\n100", search.searchIncomeLabel_2.text);
			Assert.Equal("获得经验\n12", search.searchIncomeLabel_3.text);
			Assert.Equal("今日剩余 7 次", search.searchLeftLabel.text);

			search.SendMessage("SearchTimeMax");
			Assert.Equal("7", search.searchLabel.text);
			search.SendMessage("SearchTimeMin");
			search.SendMessage("SearchTimeAdd");
			search.SendMessage("SearchTimeAdd");
			// Max jumps to the 7 runs left, Min goes back to 1, and two adds give 3. The labels
			// scale the per-run income by 3, so fuel 5 becomes 15, money 100 becomes 300 and exp
			// 12 becomes 36.
			Assert.Equal(new[] { "3", "消耗油料  15", "获得金钱\n300", "获得经验\n36" },
				new[] { search.searchLabel.text, search.searchIncomeLabel_1.text, search.searchIncomeLabel_2.text, search.searchIncomeLabel_3.text });

			run.server.Reply("tollgate/mopup/", "{\"remain_times\":\"4\",\"money_add\":\"300\",\"exp_add\":\"36\"}");
			search.SendMessage("StartSearch");
			Engine.RunUntil(() => AwardDisplayer.singleTon.curWindow, 20);
			Assert.Equal("3", run.server.Last("tollgate/mopup/").form["times"]);
			var window = AwardDisplayer.singleTon.curWindow;
			Assert.Equal("扫荡完成", window.titleLabel.text);
			Assert.Equal("金钱 +300", window.textLabel[0].text);
			Assert.Equal("经验 +36", window.textLabel[1].text);
			// After the run the counter resets to 1, and the count left takes the reply's 4.
			Assert.Equal("1", search.searchLabel.text);
			Assert.Equal("今日剩余 4 次", search.searchLeftLabel.text);
			AwardDisplayer.singleTon.CloseWindow();

			run.server.Reply("tollgate/buy_mopup/", "{\"remain_times\":\"17\"}");
			search.SendMessage("ClickBuySearchTime");
			// The price is 10 runs at buyTimeCost 5, which gives 50 gems.
			Assert.Equal("是否购买10次扫荡?\n花费  50金条", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("是");
			Engine.RunUntil(() => search.searchLeftLabel.text == "今日剩余 17 次", 20);
			Assert.Equal("10", run.server.Last("tollgate/buy_mopup/").form["times"]);
			Assert.Equal("今日剩余 17 次", search.searchLeftLabel.text);
		}
	}

	[Fact]
	public void NoRunsLeftPopsAndSendsNothing()
	{
		using (var run = new GameRun())
		{
			var search = Panel(run, "0");
			search.SendMessage("StartSearch");
			Engine.Frame();
			Assert.Equal("今天的军演次数已经用完了", GameRun.PopupText);
			// With 0 runs left the panel pops a message instead of sending a request.
			Assert.Null(run.server.Last("tollgate/mopup/"));
		}
	}
}
