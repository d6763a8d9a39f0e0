/*
 * Covers finding, joining and creating a union. OpenSearch unlocks unions (unlock level 15 against
 * the player's level 20), queues one search result, taps the union entry to load UnionSearch and
 * waits for its row. The tests then apply and cancel on that row, create a union for money, and
 * check the refusals that must send no request.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J37UnionSearchTests
{
	/// <summary>
	/// One union, g1, at level 3 with 12 of 20 members, ranked 2, and not yet applied to.
	/// </summary>
	const string Steel = "{\"infos\":{\"g1\":{\"glv\":\"3\",\"name\":\"Steel\",\"ad\":\"Hi\",\"mbers\":[\"12\",\"20\"],\"rank\":\"2\",\"all_power\":\"45000\",\"nickname\":\"Ann\",\"applied\":\"false\"}}}";

	/// <summary>A level-20 player with 30000 money taps the union button in "Menu" and lands on the union search.</summary>
	static UnionSearchManager OpenSearch(GameRun run)
	{
		run.LogIn("\"level\":\"20\",\"money\":\"30000\"");
		// Creating a union costs 200 gems or 20000 money; the player's 30000 money covers the
		// money option.
		PlayerUnionData.unionConfigGuild = JSON.ParseJSON("{\"unlock_lv\":\"15\",\"maxlv\":\"10\",\"create_cost\":\"200gem,20000money\",\"invest_money\":\"1000,10\",\"invest_gem\":\"10,10\"}");
		PlayerUnionData.singleTon.DealUnionConfig();
		run.server.Reply("guild/search/", Steel);
		GameRun.Tap(Engine.Spawn<UnionEntryButton>());
		Engine.RunUntil(() => Application.loadedLevelName == "UnionSearch", 100);
		var search = Engine.Spawn<UnionSearchManager>();
		search.UnionSearchPrefab = Engine.Prefab<UnionDisplayer>();
		search.UnionSearchPrefab.myIconPic = Enumerable.Range(0, 5).Select(i => (Texture)new Texture2D(1, 1)).ToArray();
		Engine.RunUntil(() => search.UnionSearchRoot.childCount > 0 && !UICamera.noFuckingControl, 100);
		Engine.Frame();
		return search;
	}

	[Fact]
	public void Job37_UnionSearchApplyCreate()
	{
		using (var run = new GameRun())
		{
			var search = OpenSearch(run);
			// The row is named by its rank padded to six digits, and its icon is the third of the
			// five textures given.
			var row = search.UnionSearchRoot.Find("000002").GetComponent<UnionDisplayer>();
			Assert.Equal("Steel", row.nameLabel.text);
			Assert.Equal("12/20", row.infoLabel1.text);
			Assert.Equal("", row.infoLabel2.text);
			Assert.Same(search.UnionSearchPrefab.myIconPic[2], row.myIcon.material.mainTexture);
			Assert.Equal("[ffffff][[-][00ff00]Lv3[-][ffffff]][-]", row.infoLabel4.text);
			Assert.Equal("申请加入", row.buttonStr.text);
			var form = run.server.Last("guild/search/").form;
			// The first search asks for page 0 and sends no keyword.
			Assert.Equal("0", form["page"]);
			Assert.False(form.ContainsKey("keyword"));

			// GoGet toggles: with no pending application it posts guild/apply and the button
			// changes to cancel; pressed again it posts guild/cancel.
			row.SendMessage("GoGet");
			Engine.RunUntil(() => row.myUnion.applied, 20);
			Engine.Frame();
			Assert.Equal("g1", run.server.Last("guild/apply/").form["gid"]);
			Assert.Equal("取消申请", row.buttonStr.text);
			row.SendMessage("GoGet");
			Engine.Frame();
			Assert.Equal("g1", run.server.Last("guild/cancel/").form["gid"]);

			var create = Engine.Spawn<UnionCreatManager>();
			// The name input gets a child label before its text is set.
			new GameObject("label").AddComponent<UILabel>().transform.parent = create.myInput.transform;
			run.server.Reply("guild/create/", "{\"gid\":\"g9\"}");
			create.myInput.text = "Iron";
			create.SendMessage("MoneyCreat");
			// After creation the player holds office C in the level-1 union with the new id g9,
			// and the union main scene loads.
			Engine.RunUntil(() => PlayerUnionData.singleTon.playerUnionName == "Iron", 20);
			form = run.server.Last("guild/create/").form;
			Assert.Equal("money", form["coin"]);
			Assert.Equal("Iron", form["name"]);
			Assert.Equal("军团创建成功。", GameRun.PopupText);
			var union = PlayerUnionData.singleTon;
			Assert.Equal(("Iron", 1, "C", "g9"), (union.playerUnionName, union.playerUnionLevel, union.playerUnionOffice, union.playerUnionId));
			Engine.RunUntil(() => Application.loadedLevelName == "UnionMain", 100);
			Assert.Equal("UnionMain", Application.loadedLevelName);
		}
	}

	[Fact]
	public void AJoinCooldownTooLittleMoneyOrAnEmptyNameSendNothingAndTooManyApplicationsAreRefused()
	{
		using (var run = new GameRun())
		{
			var search = OpenSearch(run);
			// A join cooldown of 600 stops the application with a popup before any request is
			// sent.
			PlayerUnionData.singleTon.playerUnionJoinCD = 600;
			search.UnionSearchRoot.GetChild(0).SendMessage("GoGet");
			Assert.Equal("加入军团冷却中。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("OK");

			var create = Engine.Spawn<UnionCreatManager>();
			// With an empty name, creating does nothing at all, not even a popup.
			create.SendMessage("MoneyCreat");
			Engine.Frame();
			Assert.Null(GameRun.PopupText);
			// 19999 is one short of the 20000 money cost.
			PlayerData.singleTon.playerMoney = 19999;
			create.myInput.text = "Iron";
			create.SendMessage("MoneyCreat");
			Assert.Equal("金币不足", GameRun.PopupText);
			Engine.Frame();
			Assert.Null(run.server.Last("guild/apply/"));
			Assert.Null(run.server.Last("guild/create/"));

			PopupManager.singleTon.ButtonTap("OK");
			PlayerUnionData.singleTon.playerUnionJoinCD = 0;
			// The server's ApplyOverage code shows a limit popup, and the button keeps its apply
			// text.
			run.server.Reply("guild/apply/", "{\"rc\":\"ApplyOverage\"}");
			var row = search.UnionSearchRoot.GetChild(0).GetComponent<UnionDisplayer>();
			row.SendMessage("GoGet");
			// Waits past the loading popup for the result popup.
			Engine.RunUntil(() => run.server.Last("guild/apply/") != null && GameRun.PopupText != "载入中", 20);
			Engine.Frame();
			Assert.Equal("申请数量已达上限。", GameRun.PopupText);
			Assert.Equal("申请加入", row.buttonStr.text);
		}
	}
}
