/*
 * Battle tests built on a "MainGame" scene that Scene assembles by hand: tank prefabs are
 * registered in Resources, the managers are spawned, then a game manager with grid cells, prefabs
 * and effects, and three sides. Arrange starts a run, loads level 1_1 and a two-unit army, and
 * waits for both player units to stand on the grid. Keys types desktop keys for one frame, then
 * runs frames until the battle's result request reaches the server and returns that request's
 * form. The tests cover moving a unit on the grid, winning, losing, build speed and retargeting
 * after a hit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class J10BattleTests
{
	/// <summary>
	/// The "MainGame" scene of a campaign level: its managers, the game manager in the arrange phase with the grid and
	/// the prefabs it builds from, then the player, enemy and ally sides; the tank models load from Resources.
	/// </summary>
	public static GameManager Scene()
	{
		GlobalOption.gameMode = 0;
		// The level must already be in myLevelDic, so Campaign.Load has to run before Scene.
		GlobalOption.selectedLevel = LevelManager.singleTon.myLevelDic["1_1"];
		GlobalOption.selectedLevelDiffcult = 0;
		GlobalOption.selectedFriend = null;
		// Five support levels, all zero.
		SupportManager.singleTon.supportLevel = new int[5];
		Application.LoadLevel("MainGame");
		Engine.Frame();

		var chassic = Campaign.Asset<Chassic>();
		chassic.myAni = null;
		chassic.myTurrets = new[] { new TurretData { turretPos = chassic.mySmoke } };
		// The Resources keys carry the tank name "TK-A" that Campaign.Tanks lists and the level
		// deploys as its enemy.
		Resources.assets["Unit/Chassic/TK-A"] = chassic.gameObject;
		var turret = Campaign.Asset<Turret>();
		turret.shootDatas = new[] { new ShootData { shootPos = turret.shootPosCenter, firePos = turret.shootPosCenter } };
		turret.myStandardDps = 50;
		Resources.assets["Unit/Turret/TK-A_1T"] = turret.gameObject;

		var camera = Campaign.Asset<MainCamera>();
		camera.myTF.gameObject.AddComponent<Camera>();
		Object.Instantiate(camera);
		Engine.Spawn<CameraDragger>();
		Engine.Spawn<Radar>();
		var result = Engine.Spawn<BattleResultManager>();
		result.stars = new[] { new GameObject("star1"), new GameObject("star2"), new GameObject("star3") };
		result.winBoardSpriteName = new[] { "Win_en", "Win_cn" };
		result.loseBoardSpriteName = new[] { "Lose_en", "Lose_cn" };

		var game = Engine.Spawn<GameManager>();
		game.arrangePhase = true;
		game.playerUnitPosArray = new int[10];
		// Enemy i stands on cell i, for nine enemies.
		game.enemyUnitPosArray = Enumerable.Range(0, 9).ToArray();
		game.playerUnitTFArray = new Transform[10];
		game.enemyUnitTFArray = new Transform[9];
		// Player rows sit at negative z and enemy rows at positive z, so the sides face each
		// other; the ally cells lie one row behind the player's.
		game.playerUnitPoses = Cells(10, -20);
		game.enemyUnitPoses = Cells(9, 20);
		game.allieUnitPoses = Cells(9, -30);
		game.mapMat = new Material(Shader.Find("Diffuse"));
		game.animators = new[] { new GameObject("skill"), new GameObject("go"), new GameObject("rts") };
		game.unitBasePrefab = Campaign.Asset<Unit>();
		game.unitBasePrefab.myRB = game.unitBasePrefab.gameObject.AddComponent<Rigidbody>();
		game.unitBasePrefab.myNav = game.unitBasePrefab.gameObject.AddComponent<NavMeshAgent>();
		game.unitBasePrefab.gameObject.AddComponent<BoxCollider>();
		game.bulletPrefabs = Enumerable.Range(0, 7).Select(i => Campaign.Asset<Bullet>()).ToArray();
		game.exploPS = Enumerable.Range(0, 14).Select(i => Effect()).ToArray();
		game.hitPS = Enumerable.Range(0, 6).Select(i => Effect()).ToArray();
		game.trailPS = Effect();
		game.smokePS = Effect();
		game.unitHealthBarPrefab = Campaign.Asset<UnitHealthBar>();
		game.damageTextPrefab = Campaign.Asset<DamageText>();
		game.battlePowerMetorPrefab = Campaign.Asset<BattlePowerMetor>();
		game.battlePowerMetorPrefab.colorArray = new Color[7];
		game.turretExploPrefab = new GameObject("turretExplo").transform;
		// Sides 0, 1 and 2; the allies count as the player's side.
		game.player = Side(true, 0);
		game.enemy = Side(false, 1);
		game.allie = Side(true, 2);
		return game;
	}

	static Transform[] Cells(int count, float z)
	{
		// Cells are laid out in rows of five, 10 apart: Cells(10, -20) puts cell 7 at x = (7 % 5)
		// * 10 = 20 and z = -20 - (7 / 5) * 10 = -30.
		return Enumerable.Range(0, count).Select(i => new GameObject("cell" + i) { transform = { position = new Vector3((i % 5) * 10, 0, z - (i / 5) * 10) } }.transform).ToArray();
	}

	static ParticleSystemClass Effect()
	{
		var effect = new GameObject("effect").AddComponent<ParticleSystem>();
		return new ParticleSystemClass { myEmitter = effect, myTF = effect.transform };
	}

	static Player Side(bool playerSide, int side)
	{
		var player = Engine.Spawn<Player>();
		player.playerSide = playerSide;
		player.mySide = side;
		// Nine empty unit slots per side.
		player.myUnits = new UnitData[9];
		return player;
	}

	/// <summary>A grid cell's drag target, as the scene has one on each cell.</summary>
	static UnitArrangeDragger Cell(int index)
	{
		var cell = Engine.Spawn<UnitArrangeDragger>();
		cell.myIndex = index;
		cell.myGridRenderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
		return cell;
	}

	/// <summary>Two units of the player against one "TK-A" on level 1_1, standing on the grid.</summary>
	static GameManager Arrange(GameRun run)
	{
		run.Start();
		Campaign.Load();
		Campaign.Army(2);
		PlayerData.singleTon.playerLevel = 5;
		var game = Scene();
		// Both player units must be spawned within 10 frames.
		Engine.RunUntil(() => game.playerSelfUnitList.Count == 2, 10);
		return game;
	}

	/// <summary>Types the desktop keys and runs the battle until its result is sent.</summary>
	static Dictionary<string, string> Keys(GameRun run, string keys)
	{
		// The keys are read only while the platform is WindowsPlayer, so it is switched for this
		// one frame and then set back to Android.
		Application.platform = RuntimePlatform.WindowsPlayer;
		Input.inputString = keys;
		Engine.Frame();
		// Clearing the input keeps the keys from being typed again on later frames.
		Input.inputString = "";
		Application.platform = RuntimePlatform.Android;
		Engine.RunUntil(() => run.server.Last("tollgate/pve/") != null, 200);
		return run.server.Last("tollgate/pve/").form;
	}

	[Fact]
	public void J10_Battle()
	{
		using (var run = new GameRun())
		{
			var game = Arrange(run);
			Assert.Equal(game.playerUnitPoses[0].position, game.playerUnitTFArray[0].position);
			Assert.Equal(game.playerUnitPoses[1].position, game.playerUnitTFArray[1].position);
			Assert.Equal(game.enemyUnitPoses[0].position, game.enemyUnitTFArray[0].position);

			// Pressing on cell 0, dropping on cell 5 and releasing moves the unit in cell 0 to
			// cell 5.
			Cell(0).SendMessage("OnPress", true);
			Cell(5).SendMessage("OnDrop");
			Cell(0).SendMessage("OnPress", false);
			Engine.Frame();
			game.SendMessage("EndArrangePhase");
			Engine.RunUntil(() => !game.arrangePhase, 40);
			// Entries 0 and 5 of the launch formation "0{n}1{n}2{n}3{n}5..." trade places, giving
			// "5{n}1{n}2{n}3{n}0...".
			Assert.Equal("5{n}1{n}2{n}3{n}0{n}6{n}7{n}8{n}9{n}4", run.server.Last("equip/set_formation/").form["formation"]);
			Assert.Equal(game.playerUnitPoses[5].position, game.playerUnitTFArray[0].position);

			// At player level 5 the menu shows a popup asking for level 15; tapping its button
			// closes it with the battle still running.
			game.PlayerTapMenu();
			Assert.Equal("需要等级15", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("");
			Engine.Frame();
			Assert.False(GameManager.battleFinish);
			Assert.Equal(2, game.playerUnitList.Count);

			var sent = Keys(run, "sbd");
			Assert.Equal(3, GameManager.starRank);
			Assert.Equal(0, Time.timeScale);
			// The board's sprite is the second entry of winBoardSpriteName.
			Assert.Equal("Win_cn", BattleResultManager.singleTon.winLoseBoard.spriteName);
			Assert.Equal("1", sent["iswin"]);
			Assert.Equal("1", sent["hard"]);
			Assert.Equal("1_1", sent["tollgate_id"]);
		}
	}

	[Fact]
	public void LosingEveryUnitEndsInALoss()
	{
		using (var run = new GameRun())
		{
			var game = Arrange(run);
			game.SendMessage("EndArrangePhase");
			Engine.RunUntil(() => !game.arrangePhase, 40);
			Assert.Equal("0", Keys(run, "tdd")["iswin"]);
			Assert.Equal("Lose_cn", BattleResultManager.singleTon.winLoseBoard.spriteName);
			// No unit was moved on the grid in this test, so no formation request is sent.
			Assert.Null(run.server.Last("equip/set_formation/"));
		}
	}

	[Fact]
	public void AnRtsSideWithABuildSpeedBonusBuildsFaster()
	{
		using (var run = new GameRun())
		{
			Arrange(run);
			var side = Engine.Spawn<Player>();
			side.rtsMode = true;
			side.myUnits = new[] { PlayerData.singleTon.playerUnits[0] };
			side.myUnitBuildTime = new[] { 15f };
			side.bonusBuildSpeed = 1.5f;
			Engine.Frame();
			// One frame with a bonus of 1.5 turns the build time of 15 into 15 / 1.5 = 10,
			// compared to three decimal places.
			Assert.Equal(10f, side.myUnitBuildTime[0], 3);
		}
	}

	[Fact]
	public void AHitUnitTurnsOnANearerAttacker()
	{
		using (var run = new GameRun())
		{
			run.Start();
			Campaign.Load();
			// The level deploys two "TK-A" enemies, so there is a near one and a far one.
			LevelManager.singleTon.myLevelDic["1_1"].enemyDepolyString[0] = "TK-A{n}TK-A";
			Campaign.Army(1);
			var game = Scene();
			Engine.RunUntil(() => game.enemyUnitTFArray[1], 10);
			var unit = game.playerUnitTFArray[0].GetComponent<Unit>();
			Unit near = game.enemyUnitTFArray[0].GetComponent<Unit>(), far = game.enemyUnitTFArray[1].GetComponent<Unit>();
			unit.myTarget = far;
			unit.myTargetNearestPos = far.myTF.position;
			// The near enemy fires at the unit while the unit is aimed at the far one.
			game.CreatBullet(0, near.myTF, unit, unit.myTF.position, near, 10, 50, null);
			Engine.RunUntil(() => unit.lastBeenHit > 0, 200);
			Assert.Equal(near, unit.myTarget);
			// A hit unit that is not a hero turns on its attacker and chases it.
			Assert.Equal(UnitStat.chasingEnemy, unit.myStat);

			unit.SetUnitAsHero();
			unit.myTarget = far;
			unit.myTargetNearestPos = far.myTF.position;
			// Resetting lastBeenHit lets the wait below detect the second hit.
			unit.lastBeenHit = 0;
			game.CreatBullet(0, near.myTF, unit, unit.myTF.position, near, 10, 50, null);
			Engine.RunUntil(() => unit.lastBeenHit > 0, 200);
			Assert.Equal(near, unit.myTarget);
			// A hero still turns its target to the attacker, but stays under the player's control.
			Assert.Equal(UnitStat.controledByPlayer, unit.myStat);
		}
	}
}
