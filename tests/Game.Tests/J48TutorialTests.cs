/*
 * These tests run the guide lessons inside a GameRun and check what the guide shows and what it
 * posts to the server. Each test first fills the TurtManager singleton through Guide, then logs in
 * with a reply that sets tutorial progress and level, then loads a scene. A TurtPosReporter whose
 * myIndex names a lesson then acts as that lesson's tap spot. Most checks read the label text, the
 * arrow, the overlay camera, the current progress and the last tutorial update sent to the server.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class J48TutorialTests
{
	/// <summary>
	/// The start's guide manager as its scene holds it: the overlay camera and arrow off, a girl picture per side, the zoom curve, the
	/// text box, the talk animation and the self reporter as its parts, the given lessons then the spare idle slot,
	/// built into campaigns as TurtToCampain does.
	/// </summary>
	static TurtManager Guide(params TurtLesson[] lessons)
	{
		// Fields are set on the existing singleton, and Inti runs only after all of them are
		// filled.
		var turt = TurtManager.singleTon;
		turt.myCamera.AddComponent<Camera>();
		turt.myCamera.SetActive(false);
		turt.arrow.SetActive(false);
		turt.girlPics = new Texture[2];
		turt.turtPosCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1));
		turt.curTurtCamp = new TurtCampain();
		turt.bullShirTextDisplayer = Part<TurtTextSlowDisplay>(turt, true);
		turt.talkAnim = Part<TurtTalkAnim>(turt, true);
		turt.selfTurt = Part<SelfTurtPosReporter>(turt, false);
		turt.myLessons = new List<TurtLesson>(lessons) { new TurtLesson() };
		Engine.Spawn<TurtToCampain>().needChange = true;
		// One frame is stepped so the spawned TurtToCampain can act before Inti runs.
		Engine.Frame();
		turt.Inti();
		return turt;
	}

	static T Part<T>(Component owner, bool active) where T : Component
	{
		// Each part is spawned with the given active state and parented under the owner, so it
		// sits in the guide's hierarchy. The self reporter starts inactive.
		var part = Engine.Spawn<T>(active);
		part.transform.parent = owner.transform;
		return part;
	}

	static TurtLesson Lesson(string index, string camp, string[] begin, params string[] end)
	{
		// myStartLevel is fixed at 5, so a login at level 5 meets it and one at level 4 does not.
		return new TurtLesson { myIndex = index, myBelongCamp = camp, myStartLevel = 5, beginBullshit = begin, endBullshit = end };
	}

	/// <summary>The "Upgrade" campaign of two lessons, a login whose reply holds the given progress, then the part screen with lesson 1's spot.</summary>
	static TurtPosReporter UpgradeSpot(GameRun run, string done, int level = 5, string[] begin = null)
	{
		run.Start();
		Guide(Lesson("Upgrade_1", "Upgrade", begin ?? new[] { "Tap{l}点【强化】" }, "Good{l}很好"), Lesson("Upgrade_2", "Upgrade", new[] { "Pick{l}选择" }));
		// The tutorial field lists finished campaigns, each followed by a comma. For example,
		// "Upgrade," marks the Upgrade campaign as done, and an empty string marks none.
		run.LogIn("\"tutorial\":\"" + done + "\",\"level\":\"" + level + "\"");
		Application.LoadLevel("PartManagement");
		Engine.Frame();
		// The reporter is spawned inactive so that myIndex is set before activation makes it
		// report.
		var spot = Engine.Spawn<TurtPosReporter>(false);
		spot.myIndex = "Upgrade_1";
		spot.gameObject.SetActive(true);
		// The condition is never true, so this simply steps 20 frames.
		Engine.RunUntil(() => false, 20);
		return spot;
	}

	[Fact]
	public void Job48_Tutorial()
	{
		using (var run = new GameRun())
		{
			var spot = UpgradeSpot(run, "");
			var turt = TurtManager.singleTon;
			Assert.True(TurtManager.displaying);
			// Only the text after {l} is shown, with the 【】 part wrapped in colour markup:
			// "Tap{l}点【强化】" becomes "点[ffff00]【强化】[-]".
			Assert.Equal("点[ffff00]【强化】[-]", turt.bullShirTextDisplayer.myLabel.text);
			Assert.True(turt.arrow.activeSelf);
			Assert.Equal("Upgrade,", run.server.Last("user/update/tutorial/").form["tutorial"]);

			GameRun.Tap(spot);
			Engine.RunUntil(() => false, 20);
			Assert.Equal("很好", turt.bullShirTextDisplayer.myLabel.text);
			Assert.False(turt.arrow.activeSelf);
			// Tapping the end text closes the guide and moves progress on to the campaign's next
			// lesson.
			turt.SendMessage("TapBullShit");
			Engine.Frame();
			Assert.False(turt.myCamera.activeSelf);
			Assert.Equal("Upgrade_2", turt.GetCurProgress());

			var next = Engine.Spawn<TurtPosReporter>(false);
			next.myIndex = "Upgrade_2";
			next.gameObject.SetActive(true);
			Engine.RunUntil(() => false, 20);
			Assert.Equal("选择", turt.bullShirTextDisplayer.myLabel.text);
			GameRun.Tap(next);
			Engine.Frame();
			Assert.False(turt.myCamera.activeSelf);
			// Both lessons of the single campaign are done, so its progress count is 2.
			Assert.Equal(2, turt.myCamps[0].myProsses);
		}
	}

	[Fact]
	public void ADoneCampaignRemovesItsSpotAndOneAboveThePlayersLevelShowsAndSendsNothing()
	{
		using (var run = new GameRun())
		{
			var spot = UpgradeSpot(run, "Upgrade,");
			// UnityEngine.Object converts to false once it is destroyed, so a finished campaign
			// has removed its spot.
			Assert.False(spot);
			Assert.False(TurtManager.displaying);
		}
		using (var run = new GameRun())
		{
			// Level 4 is below the lesson's start level of 5, so the spot stays but nothing is
			// shown or posted.
			var spot = UpgradeSpot(run, "", 4);
			Assert.True(spot);
			Assert.False(TurtManager.displaying);
			Assert.Null(run.server.Last("user/update/tutorial/"));
		}
	}

	[Fact]
	public void ALessonWithoutBeginTextHidesTheGuideAndHandsOverAtOnce()
	{
		using (var run = new GameRun())
		{
			// An empty begin array gives control to the player at once, with the girl picture
			// hidden but the talking group active.
			var spot = UpgradeSpot(run, "", 5, new string[0]);
			var turt = TurtManager.singleTon;
			Assert.True(TurtManager.displaying);
			Assert.True(turt.playerControling);
			Assert.False(turt.bullShirTextDisplayer.myGirl.enabled);
			Assert.True(turt.talkingGroupTF.gameObject.activeSelf);
			GameRun.Tap(spot);
			Engine.RunUntil(() => false, 20);
			Assert.Equal("很好", turt.bullShirTextDisplayer.myLabel.text);
		}
	}

	[Fact]
	public void TheOpeningMovieLoadsTheFakeBattleWithoutSkippingTheNextAutoLessonAndTheLastCutSceneStartsTheGame()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var movie = new TurtLesson { myIndex = "Movie1", myBelongCamp = "Movie", beginBullshit = new[] { "Welcome{l}欢迎" }, endBullshit = new string[0], autoStart = true, autoScene = "Opening" };
			var turt = Guide(movie, new TurtLesson { myIndex = "Movie2", myBelongCamp = "Movie", beginBullshit = new[] { "Deploy{l}部署" }, endBullshit = new string[0], autoComplete = true });
			Application.LoadLevel("Opening");
			Engine.RunUntil(() => false, 20);
			Assert.Equal("欢迎", turt.bullShirTextDisplayer.myLabel.text);
			turt.SendMessage("TapBullShit");
			// Tapping through the auto-start lesson loads FakeMainGame in game mode 99 and leaves
			// progress on Movie2.
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "FakeMainGame", 100));
			Assert.Equal(99, GlobalOption.gameMode);
			Assert.Equal("Movie2", turt.GetCurProgress());

			PlayerData.singleTon.playerBackPackExtend = new[] { 60, 80, 20 };
			var cuts = Engine.Spawn<CutSceneManager>();
			cuts.cutScenes = new[] { new GameObject("cut0"), new GameObject("cut1") };
			cuts.SendMessage("PlayerTap");
			Engine.RunUntil(() => cuts.curScene == 1, 100);
			Assert.False(cuts.cutScenes[0].activeSelf);
			// Game mode is reset to 0 here, so the final check shows that the last cut scene sets
			// it back to 99.
			GlobalOption.gameMode = 0;
			cuts.SendMessage("PlayerTap");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 100));
			Assert.Equal(99, GlobalOption.gameMode);
		}
	}
}
