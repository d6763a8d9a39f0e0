/*
 * Covers the mission list: finished missions can be claimed and then disappear, and ongoing ones
 * jump to their linked level. OpenMissions queues the task list, installs a row template and waits
 * until both rows exist. The tests then act on rows found by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J34MissionsTests
{
	/// <summary>
	/// One ongoing mission at 1 of 3 wins with a level link, and one finished mission worth 500
	/// money; each info text has a second part after {l}.
	/// </summary>
	const string Missions = "{\"doing\":{\"2_1\":{\"info\":\"Win 3{l}胜3场\",\"count\":[\"1\",\"3\"],\"award\":[\"gem\",\"20\"],\"link\":[\"1\",\"1_2\"]}},"
		+ "\"finished\":{\"1_1_1\":{\"info\":\"First win{l}首胜\",\"count\":[\"1\",\"1\"],\"award\":[\"money\",\"500\"],\"link\":[\"0\",\"\"]}}}";

	/// <summary>
	/// Logs in with level 1_2 of camp 1 known (playable or not), and opens the mission scene with its list: a row
	/// template whose reward icon gives the long text, and the row's tutorial reporter.
	/// </summary>
	static MissionUIManager OpenMissions(GameRun run, bool levelPlayable)
	{
		run.LogIn("\"level\":\"5\"");
		LevelManager.singleTon.myLevelDic["1_2"] = new LevelData { myCampkey = "1", theLevelPlayable = levelPlayable };
		LevelManager.singleTon.myCampDic["1"] = new CampainData();
		run.server.Reply("task/task_list/", Missions);
		Application.LoadLevel("MissionManager"); Engine.Frame();
		var list = Engine.Spawn<MissionUIManager>(false);
		var row = Engine.Prefab<MissionDisplayer>();
		row.myTF = row.transform;
		row.myIcon = Engine.Prefab<GenricIcon>();
		row.myIcon.needLongInfo = true;
		row.myIcon.transform.parent = row.transform;
		row.myReporter = Engine.Prefab<TurtPosReporter>();
		row.myReporter.transform.parent = row.transform;
		row.myReporter.myIndex = "";
		row.gameObject.SetActive(false);
		list.missionPrefab = row;
		list.gameObject.SetActive(true);
		// Waits until both missions have rows under the root.
		Engine.RunUntil(() => list.missionRoot.childCount == 2, 10);
		return list;
	}

	static MissionDisplayer Row(MissionUIManager list, string name)
	{
		return list.missionRoot.GetComponentsInChildren<MissionDisplayer>().Single(row => row.name == name);
	}

	[Fact]
	public void J34_Missions()
	{
		using (var run = new GameRun())
		{
			var list = OpenMissions(run, true);
			// Row names are a one-digit prefix plus the mission key: 7 for the finished mission
			// and 8 for the ongoing one. The name label shows the part of info after {l}.
			var done = Row(list, "71_1_1");
			var doing = Row(list, "82_1");
			Assert.Equal(("[00ff00]领取[-]", "首胜"), (done.myButtonLabel.text, done.nameLabel.text));
			Assert.Equal(("前往", "胜3场"), (doing.myButtonLabel.text, doing.nameLabel.text));
			// Progress of 1 of 3 is shown as 33%.
			Assert.Equal("进度\n33%", doing.infoLabel1.text);
			Assert.Equal("奖励\n钻石 +20", doing.infoLabel2.text);

			// Claiming the finished mission posts its key, sets money from the reply and removes
			// its row, leaving only the ongoing one.
			run.server.Reply("task/award/", "{\"money\":\"1500\"}");
			done.GoGet();
			Engine.RunUntil(() => list.missionRoot.childCount == 1, 20);
			Assert.Equal("1_1_1", run.server.Last("task/award/").form["task_id"]);
			Assert.Equal(1500, PlayerData.singleTon.playerMoney);
			doing = Assert.Single(list.missionRoot.GetComponentsInChildren<MissionDisplayer>());
			Assert.Equal("82_1", doing.name);

			// gameMode is set to 2 here so the check below shows that following a mission link
			// resets it to 0.
			GlobalOption.gameMode = 2;
			doing.GoGet();
			Engine.RunUntil(() => Application.loadedLevelName == "LevelSelect", 100);
			Assert.Equal("LevelSelect", Application.loadedLevelName);
			// The link 1_2 selects that exact level object from LevelManager and marks the
			// selection as coming from a mission.
			Assert.Same(LevelManager.singleTon.myLevelDic["1_2"], GlobalOption.selectedLevel);
			Assert.True(GlobalOption.levelSelectByMission);
			Assert.Equal(0, GlobalOption.gameMode);
		}
	}

	[Fact]
	public void GoToALockedLevelShowsThePopupAndLoadsNothing()
	{
		using (var run = new GameRun())
		{
			// With level 1_2 locked, following the link shows a popup and the scene stays
			// MissionManager.
			var list = OpenMissions(run, false);
			Row(list, "82_1").GoGet();
			Engine.RunUntil(() => false, 20);
			Assert.Equal("您尚未解锁此关卡", GameRun.PopupText);
			Assert.Equal("MissionManager", Application.loadedLevelName);
		}
	}
}
