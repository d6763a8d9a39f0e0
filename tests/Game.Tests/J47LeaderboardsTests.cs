/*
 * Exercises the leaderboard screen. Open starts a GameRun as player 9, loads the RankList scene
 * and wires five tab labels, backgrounds, on/off sprite names and ten row displayers into a
 * spawned RankList. Tab taps a RankLabel with the given index and runs ten frames. Players builds
 * rank entries whose score is 1000 minus the rank. Server replies are queued before a tab is
 * tapped, and each test checks the request form, which tab looks selected and what the rows show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J47LeaderboardsTests
{
	/// <summary>The leaderboard screen as its scene holds it: five tabs and ten rows; the player is "9".</summary>
	static RankList Open(GameRun run)
	{
		run.Start();
		PlayerData.singleTon.playerId = "9"; PlayerData.singleTon.playerToken = "t9";
		Application.LoadLevel("RankList");
		Engine.Frame();
		var list = Engine.Spawn<RankList>();
		// The arrays are filled before any frame runs, so the list sees all five tabs and ten
		// rows.
		list.listLabel = Enumerable.Range(0, 5).Select(i => Engine.Spawn<UILabel>()).ToArray();
		list.listBg = Enumerable.Range(0, 5).Select(i => Engine.Spawn<UISprite>()).ToArray();
		list.buttonSlecetSpriteName = Enumerable.Range(0, 5).Select(i => "on" + i).ToArray();
		list.buttonNoSpriteName = Enumerable.Range(0, 5).Select(i => "off" + i).ToArray();
		list.displayer = Enumerable.Range(0, 10).Select(i => Engine.Spawn<RankDisplayer>()).ToArray();
		Engine.RunUntil(() => false, 5);
		return list;
	}

	static void Tab(int index)
	{
		var tab = Engine.Spawn<RankLabel>();
		tab.myIndex = index;
		GameRun.Tap(tab);
		Engine.RunUntil(() => false, 10);
	}

	static string Players(int from, int to)
	{
		// For example, Players(21, 30) yields ranks 21 to 30 keyed by rank, with uids p21 to p30
		// and scores 979 down to 970.
		return string.Join(",", Enumerable.Range(from, to - from + 1).Select(r => "\"" + r + "\":{\"uid\":\"p" + r + "\",\"nickname\":\"N" + r + "\",\"job\":\"0\",\"element\":\"0\",\"score\":\"" + (1000 - r) + "\"}"));
	}

	[Fact]
	public void Job47_Leaderboards()
	{
		using (var run = new GameRun())
		{
			// Rank 1 is another player; rank 2 is uid 9, the player, and own names rank 2.
			run.server.Reply("user/rank/", "{\"rank_list\":{\"1\":{\"uid\":\"7\",\"nickname\":\"Ace\",\"job\":\"1\",\"element\":\"2\",\"score\":\"980.6\"},"
				+ "\"2\":{\"uid\":\"9\",\"nickname\":\"Bo\",\"job\":\"0\",\"element\":\"0\",\"score\":\"750\"}},\"own\":[\"2\"]}");
			var list = Open(run);
			// Opening the screen alone sends no rank request.
			Assert.Null(run.server.Last("user/rank/"));

			Tab(3);
			var form = run.server.Last("user/rank/").form;
			// Tab 3 asks for type elo with neither start nor end.
			Assert.Equal("elo", form["type"]);
			Assert.False(form.ContainsKey("start") || form.ContainsKey("end"));
			// Only the selected tab's label is white and only its background uses its on sprite;
			// the rest are grey and off.
			Assert.Equal(new[] { Color.grey, Color.grey, Color.grey, Color.white, Color.grey }, list.listLabel.Select(l => l.color));
			Assert.Equal(new[] { "off0", "off1", "off2", "on3", "off4" }, list.listBg.Select(s => s.spriteName));
			var rows = list.displayer;
			// A score of 980.6 is shown as 980, and job 1 with element 2 gives the avatar sprite
			// 13.
			Assert.Equal(new[] { "1", "Ace", "980", "13" }, new[] { rows[0].rankLabel.text, rows[0].nameMesh.text, rows[0].scoreLabel.text, rows[0].avatarSprite.spriteName });
			Assert.Equal(Color.white, rows[0].nameMesh.color);
			Assert.Equal(new[] { "2", "Bo", "750" }, new[] { rows[1].rankLabel.text, rows[1].nameMesh.text, rows[1].scoreLabel.text });
			// The player's own rank has a yellow name; other names are white.
			Assert.Equal(Color.yellow, rows[1].nameMesh.color);
			// Only two entries came back, so rows 3 to 10 are hidden.
			Assert.All(rows.Skip(2), r => Assert.False(r.gameObject.activeSelf));
			Assert.Equal("天梯积分", list.scoreLabel.text);
			Assert.Equal("天梯榜", list.ladelNameLabel.text);
			Assert.Equal("玩家", list.nameLabel.text);
		}
	}

	[Fact]
	public void TheOwnRankOpensItsPageAndPagingPastTheEndStaysOnTheLastPage()
	{
		using (var run = new GameRun())
		{
			run.server.Reply("user/rank/", "{\"rank_list\":{" + Players(21, 30) + "},\"own\":[\"25\"]}");
			var list = Open(run);
			// Tab 2 requests the power board, and own rank 25 puts ranks 21 to 30 on screen.
			Tab(2);
			Assert.Equal("21", list.displayer[0].rankLabel.text);
			Assert.Equal("30", list.displayer[9].rankLabel.text);

			run.server.Reply("user/rank/", "{\"rank_list\":{}}");
			list.PageRight();
			Engine.RunUntil(() => false, 10);
			var form = run.server.Last("user/rank/").form;
			// Paging right asks for ranks 31 to 60 of the same type.
			Assert.Equal(new[] { "power", "31", "60" }, new[] { form["type"], form["start"], form["end"] });
			// After the empty reply, listPage reads 2 and the rows still start at 21.
			Assert.Equal(2, list.listPage);
			Assert.Equal("21", list.displayer[0].rankLabel.text);
			int sent = run.server.Requests.Count;
			list.PageRight();
			Engine.RunUntil(() => false, 10);
			// A second PageRight past the end sends nothing and keeps page 2.
			Assert.Equal(sent, run.server.Requests.Count);
			Assert.Equal(2, list.listPage);
		}
	}

	[Fact]
	public void TheGuildBoardShowsUnionsAndAnEmptyBoardShowsItsTip()
	{
		using (var run = new GameRun())
		{
			run.server.Reply("user/rank/", "{\"rank_list\":{\"1\":{\"name\":\"Iron\",\"score\":\"5000\"}},\"own\":[\"1\"]}");
			var list = Open(run);
			Tab(1);
			var row = list.displayer[0];
			// Tab 1 is the guild board: rows show the union group with the union name, in yellow
			// for own rank 1, and the name header changes.
			Assert.True(row.unionGroup.activeSelf);
			Assert.False(row.playerGroup.activeSelf);
			Assert.Equal("Iron", row.unionNameMesh.text);
			Assert.Equal(Color.yellow, row.unionNameMesh.color);
			Assert.Equal("军团", list.nameLabel.text);
			int sent = run.server.Requests.Count;
			Tab(1);
			// Tapping the tab already shown sends no new request.
			Assert.Equal(sent, run.server.Requests.Count);

			run.server.Reply("user/rank/", "{\"rank_list\":{},\"own\":[\"0\"]}");
			Tab(4);
			// Tab 4 asks for activity; the empty list shows noListTip and hides every row.
			Assert.Equal("activity", run.server.Last("user/rank/").form["type"]);
			Assert.True(list.noListTip.activeSelf);
			Assert.All(list.displayer, r => Assert.False(r.gameObject.activeSelf));
		}
	}
}
