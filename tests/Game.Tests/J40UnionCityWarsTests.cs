/*
 * Drives the union city-war flow against a scripted server: sign-up on the city-war screen, the
 * move to the city map, the city ownership labels, a city refresh, and the attack that loads the
 * battle. Each server reply is queued with run.server.Reply before the action that fetches it.
 * Engine.RunUntil then steps frames until the expected label or scene appears. OpenCityWars is
 * shared by both tests and leaves the screen in the not-yet-joined state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J40UnionCityWarsTests
{
	/// <summary>A member of union "Steel" with the given office on the city-wars screen, in the sign-up phase.</summary>
	static UnionCityWarsManager OpenCityWars(GameRun run, string office)
	{
		run.LogIn();
		// The war time "20-00-00" is expected to show as 20:00 on lblKaiQi. The city table gives
		// B1 and B2, which the map part of the first test reads later.
		PlayerUnionData.unionConfigGuild = JSON.ParseJSON("{\"cwar_time\":\"20-00-00\"}");
		PlayerUnionData.unionConfigCity = JSON.ParseJSON("{\"B1\":{\"name\":\"Port\",\"earning\":\"s1\"},\"B2\":{\"name\":\"Bay\",\"earning\":\"s1\"}}");
		(PlayerUnionData.singleTon.playerUnionName, PlayerUnionData.singleTon.playerUnionOffice) = ("Steel", office);
		run.server.Reply("city/overview/", "{\"joined\":\"false\",\"apl_remain\":\"3725\"}");
		Application.LoadLevel("UnionCityWars");
		Engine.Frame();
		var wars = Engine.Spawn<UnionCityWarsManager>();
		wars.btnSignUp = new[] { new GameObject("signUp"), new GameObject("signedUp") };
		// The sign-up countdown label starts empty, so waiting for it ensures the overview reply
		// has been applied before any test reads the screen.
		Engine.RunUntil(() => wars.lblShengYu.text != "", 20);
		return wars;
	}

	static UILabel[] Labels(int count) { return Enumerable.Range(0, count).Select(i => new GameObject("label" + i).AddComponent<UILabel>()).ToArray(); }

	[Fact]
	public void Job40_UnionCityWars()
	{
		using (var run = new GameRun())
		{
			var wars = OpenCityWars(run, "C");
			Assert.Equal("每日 20:00 开启城战", wars.lblKaiQi.text);
			// apl_remain 3725 s is 01:02:05, but the expected text is one second lower, so the
			// countdown has already taken a step. joined "false" keeps btnSignUp[0] active.
			Assert.Equal("报名剩余时间 01:02:04", wars.lblShengYu.text);
			Assert.True(wars.btnSignUp[0].activeSelf);

			// This replaces the queued overview, so the refetch after sign-up reports joined with
			// 3600 s, which counts down into 00:59.
			run.server.Reply("city/overview/", "{\"joined\":\"true\",\"apl_remain\":\"3600\"}");
			wars.SendMessage("SignUp");
			Engine.RunUntil(() => wars.lblShengYu.text.StartsWith("报名剩余时间 00:59"), 20);
			Assert.NotNull(run.server.Last("city/war/apply/"));
			Assert.Equal("报名成功。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("OK");

			// city/info lists B1 as held by Steel. MakeWar loads the city map scene, so the map
			// components are spawned only after that load.
			run.server.Reply("city/info/", "{\"B1\":[\"Steel\",\"3\"]}");
			wars.MakeWar();
			Engine.RunUntil(() => Application.loadedLevelName == "UnionCityMap", 100);
			Assert.Equal("UnionCityMap", Application.loadedLevelName);
			var cities = Engine.Spawn<initialCityMes>();
			(cities.cityStr, cities.cityLabel, cities.cityGongHui) = (new[] { "B1", "B2" }, Labels(2), Labels(2));
			cities.cityPicObj = Enumerable.Range(0, 2).Select(i => new GameObject("pic" + i).AddComponent<UITexture>()).ToArray();
			cities.cityPic = Enumerable.Range(0, 4).Select(i => (Texture)new Texture2D(1, 1)).ToArray();
			var map = Engine.Spawn<contralMap>();
			map.cityObjs = new[] { new GameObject("B1") };
			(map.citysLab, map.citysLabValue, map.usersLab, map.usersLabValue, map.AninMess) = (Labels(3), Labels(3), Labels(3), Labels(3), Labels(6));
			map.aniObj.AddComponent<Animation>();
			map.enemyData = new FriendData();
			// B2 is waited on because it is the last label filled. B1, owned by the player's
			// union, gets green text and texture index 3; B2 is absent from city/info and reads as
			// unoccupied in yellow.
			Engine.RunUntil(() => cities.cityGongHui[1].text != "", 20);
			Assert.Equal("[00ff00]Steel", cities.cityGongHui[0].text);
			Assert.Same(cities.cityPic[3], cities.cityPicObj[0].material.mainTexture);
			Assert.Equal("[ffff00]未占领", cities.cityGongHui[1].text);

			run.server.Reply("city/refresh/", "{\"guilds\":[[\"Steel\",\"120\"]],\"users\":[[\"Me\",\"3\"]]}");
			var city = Engine.Spawn<citySelect>();
			city.title = "B1";
			GameRun.Tap(city);
			Engine.RunUntil(() => map.citysLab[0].text != " " && map.minMesLable.text != "", 20);
			// The tapped citySelect's title "B1" is sent as the cid form field.
			Assert.Equal("B1", run.server.Last("city/refresh/").form["cid"]);
			Assert.Equal("[00ff00]Steel", map.citysLab[0].text);
			Assert.StartsWith("等级  [00FF00]LV3[-]", map.minMesLable.text);

			run.server.Reply("city/war/prepare/", "{\"infos\":{\"nickname\":\"Foe\",\"level\":\"30\",\"all_power\":\"9000\",\"element\":\"1\"},\"enemy\":{\"tanks\":{},\"formation\":\"\"}}");
			map.SendMessage("attackOnClick");
			Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 100);
			// Attacking records mode 40, the city id in setup1 and the defender named by
			// city/war/prepare before MainGame loads.
			Assert.Equal((40, "B1", "Foe"), (GlobalOption.gameMode, GlobalOption.setup1, GlobalOption.selectedFriend.nickName));
		}
	}

	[Fact]
	public void AMemberCannotSignUpAndAnUnjoinedUnionCannotFight()
	{
		using (var run = new GameRun())
		{
			var wars = OpenCityWars(run, "MBER");
			wars.SendMessage("SignUp");
			// Office "MBER" is refused before any request is made, unlike office "C" in the other
			// test.
			Assert.Equal("只有军团长或副军团长可以报名。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("OK");
			wars.MakeWar();
			Assert.Equal("军团未报名。", GameRun.PopupText);
			// MakeWar on an unjoined union only raises a popup. The extra frame lets any stray
			// request or scene load show up before the negative checks.
			Engine.Frame();
			Assert.Null(run.server.Last("city/war/apply/"));
			Assert.Equal("UnionCityWars", Application.loadedLevelName);
		}
	}
}
