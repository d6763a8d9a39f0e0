/*
 * Tests the union main scene from the chief's side: header labels, the member list, kicking, the
 * announcement, disbanding, the news feed and handling applications. LogInAsChief loads the guild
 * and supply config and sets office C. Each test queues server replies before loading the scene
 * whose objects read them. Load<T> loads a scene, lets one frame pass and spawns T.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J38UnionMainTests
{
	/// <summary>The chief (office "C") of union g1, level 2 with room for 25, logged in and in "Menu".</summary>
	static void LogInAsChief(GameRun run)
	{
		run.LogIn();
		PlayerUnionData.unionConfigGuild = JSON.ParseJSON("{\"unlock_lv\":\"15\",\"maxlv\":\"3\",\"create_cost\":\"200gem,20000money\",\"invest_money\":\"1000,10\",\"invest_gem\":\"10,10\"}");
		// Only level 2 has a supply entry; its max_mber of 25 is the member limit shown and
		// checked.
		PlayerUnionData.unionConfigSupply = JSON.ParseJSON("{\"2\":{\"max_mber\":\"25\"}}");
		var union = PlayerUnionData.singleTon;
		union.DealUnionConfig();
		union.playerUnionId = "g1";
		union.playerUnionOffice = "C";
	}

	static T Load<T>(string scene) where T : Component
	{
		Application.LoadLevel(scene);
		Engine.Frame();
		return Engine.Spawn<T>();
	}

	[Fact]
	public void Job38_UnionMainMembersNews()
	{
		using (var run = new GameRun())
		{
			LogInAsChief(run);
			run.server.Reply("guild/info/", "{\"name\":\"Steel\",\"glv\":\"2\",\"count\":\"12\",\"annc\":\"Hi\"}");
			// Two members: the chief Ann, and the plain member Bo, whose daily field m10000 is
			// shown as a money contribution.
			run.server.Reply("guild/members/", "{\"infos\":{\"u1\":{\"nickname\":\"Ann\",\"office\":\"C\",\"maxdkp\":\"900\"},\"u2\":{\"nickname\":\"Bo\",\"office\":\"MBER\",\"maxdkp\":\"120\",\"daily\":\"m10000\"}}}");
			var main = Load<UnionMainManager>("UnionMain");
			var name = Engine.Spawn<UnionNameDisplayer>();
			name.needLevel = true;
			var count = Engine.Spawn<UnionMemberCountDisplayer>();
			var annc = Engine.Spawn<UnionAnncDisplayer>();
			var members = Engine.Prefab<UnionMemberManager>();
			members.unionMemberPrefab = Engine.Prefab<UnionMemberDisplayer>();
			// The member manager is set up as a prefab with its row template and then
			// instantiated, so the template is in place when it starts.
			members = (UnionMemberManager)Object.Instantiate(members);
			Engine.RunUntil(() => members.unionMemberListRoot.childCount == 2, 20);
			Engine.Frame();
			Assert.Equal("Steel(Lv2)", name.myLabel.text);
			// The count of 12 comes from guild/info, and the limit of 25 from level 2's supply
			// config.
			Assert.Equal("成员 12/25", count.myLabel.text);
			Assert.Equal("Hi", annc.myLabel.text);
			// Member rows are sorted by name: the chief gets 00000000, and Bo gets 99999879, which
			// is 99999999 minus his maxdkp of 120.
			var ann = members.unionMemberListRoot.Find("00000000").GetComponent<UnionMemberDisplayer>();
			Assert.Equal(("Ann", "[ffff00][军团长][-]"), (ann.nameLabel.text, ann.postNameLabel.text));
			var bo = members.unionMemberListRoot.Find("99999879").GetComponent<UnionMemberDisplayer>();
			Assert.Equal(("Bo", "建设\n10000金币"), (bo.nameLabel.text, bo.infoLabel4.text));

			// Kicking posts Bo's uid, shows a popup naming him and requests the member list again,
			// hence the wait for a second guild/members request.
			bo.SendMessage("OnClickBut1");
			PopupManager.singleTon.ButtonTap("踢出军团");
			Engine.RunUntil(() => run.server.Requests.Count(r => r.path == "guild/members") == 2, 20);
			Assert.Equal("u2", run.server.Last("guild/kick/").form["kick_id"]);
			Assert.Equal("[ffff00]Bo[-]已被踢出军团。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("OK");
			Engine.RunUntil(() => !PopupManager.singleTon.curDisPlayObj, 20);

			// SetupAnnc opens a multi-line popup; sending from it posts the new text, and the
			// announcement label updates.
			main.SetupAnnc();
			var input = PopupManager.singleTon.curDisPlayObj.GetComponent<PopupMulitLine>();
			input.myInput.text = "New";
			input.SendTap();
			Engine.RunUntil(() => annc.myLabel.text == "New", 20);
			Assert.Equal("New", run.server.Last("guild/set_annc/").form["annc"]);
			Assert.Equal("New", annc.myLabel.text);

			PopupManager.singleTon.ButtonTap("OK");
			GameRun.Tap(Engine.Spawn<UnionManagement>());
			PopupManager.singleTon.ButtonTap("解散军团");
			Engine.Frame();
			// Disbanding asks for confirmation; on yes it posts guild/disband, clears the union id
			// and office, and sets the level to -1.
			Assert.Equal("确定解散军团吗？此操作无法撤销。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("是");
			Engine.RunUntil(() => PlayerUnionData.singleTon.playerUnionId == "", 20);
			Assert.NotNull(run.server.Last("guild/disband/"));
			Assert.Equal(("", -1), (PlayerUnionData.singleTon.playerUnionOffice, PlayerUnionData.singleTon.playerUnionLevel));
		}
	}

	[Fact]
	public void NewsShowAndAnApplicationIsAgreedUntilTheUnionIsFull()
	{
		using (var run = new GameRun())
		{
			LogInAsChief(run);
			PlayerUnionData.singleTon.playerUnionLevel = 2;
			// 24 of 25 members leaves room for exactly one more.
			PlayerUnionData.singleTon.playerUnionMembersCount = 24;
			run.server.Reply("guild/news/", "{\"result\":[{\"type\":\"join\",\"time\":\"2014-05-03-12-30-00\",\"args\":[\"0\",\"Bo\"]}]}");
			run.server.Reply("guild/apply/list/", "{\"infos\":{\"u3\":{\"nickname\":\"Cy\"},\"u4\":{\"nickname\":\"Di\"}}}");
			var news = Engine.Prefab<dongTai>();
			news.dtPrefab = Engine.Prefab<dongtaiDisplayer>();
			news.sqPrefab = Engine.Prefab<shenQingDisplayer>();
			news.sqPrefab.button_juJue.AddComponent<BoxCollider>();
			Application.LoadLevel("DongTai");
			Engine.Frame();
			news = (dongTai)Object.Instantiate(news);
			Engine.RunUntil(() => news.dtRoot.childCount > 0, 20);
			var row = news.dtRoot.GetComponentInChildren<dongtaiDisplayer>();
			Assert.Equal("[ffff00]Bo[-]加入了军团。", row.message.text);
			// The dash-separated news timestamp is shown with slashes and only hours and minutes.
			Assert.Equal("2014/05/03  12:30", row.timeStr.text);

			var tab = Engine.Spawn<dongTaiSelectButtonClick>();
			tab.button = 2;
			// Tab button 2 shows the applications, two of them.
			GameRun.Tap(tab);
			Engine.RunUntil(() => news.sqRoot.childCount == 2, 20);
			var cy = news.sqRoot.GetComponentsInChildren<shenQingDisplayer>().First(a => a.nameAndMesLabel.text.Contains("Cy"));
			// Agreeing posts the applicant's uid with deal=agree, marks the row approved and
			// disables its reject button's collider.
			cy.SendMessage("OnClickYes");
			Engine.RunUntil(() => cy.YiTongGuo.text != "", 20);
			var form = run.server.Last("guild/apply/deal/").form;
			Assert.Equal(("u3", "agree", "已通过"), (form["mber_uid"], form["deal"], cy.YiTongGuo.text));
			Assert.False(cy.button_juJue.GetComponent<Collider>().enabled);

			// With the union now full, agreeing to the second applicant shows a popup and posts
			// nothing, so only one deal request exists.
			news.sqRoot.GetComponentsInChildren<shenQingDisplayer>().First(a => a != cy).SendMessage("OnClickYes");
			Assert.Equal("军团成员已满。", GameRun.PopupText);
			Engine.Frame();
			Assert.Single(run.server.Requests, r => r.path == "guild/apply/deal");

			PopupManager.singleTon.ButtonTap("");
			// An empty announcement is not sent.
			Engine.Spawn<UnionMainManager>().SetAnnc("");
			Engine.Frame();
			Assert.Null(run.server.Last("guild/set_annc/"));
		}
	}
}
