/*
 * Runs one battle scene: Start reads the chosen level, mode and player data to size the map, fill
 * the player, enemy and ally unit data and lay out both formations, then starts coroutines that
 * prune destroyed units and decide the result. During the arrange phase, SelectUnit, MovingUnit
 * and DropUnit edit playerUnitPosArray, and EndArrangePhase saves the formation and switches input
 * to the game layer. Once the fight runs, Update counts down cooldowns, revival, support focus and
 * free spawns. The creation helpers spawn units, bullets, mines, area effects and particles on
 * request. BattleResult, reached from CheckPlayerWin or MenuListener, freezes time and hands off
 * to the result screens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//game management script
[System.Serializable]
public class GameManager : MonoBehaviour
{
	#region Params
	/// <summary>
	/// Set in Awake to the last instance woken; every other script reaches the battle through this
	/// field.
	/// </summary>
	public static	GameManager	singleTon	;

	/// <summary>
	/// Static, so it is cleared in Awake for each new scene; once true, CheckPlayerWin stops and
	/// PlayerTapMenu is ignored.
	/// </summary>
	public static	bool	battleFinish	;
	
	//list for all units
	public List<Unit> playerUnitList	= new List<Unit>	();
	/// <summary>
	/// Units of the player's own army only; CountEndStar and EndArrangePhase measure remaining
	/// strength from this list, not from playerUnitList.
	/// </summary>
	public List<Unit> playerSelfUnitList	= new List<Unit>	();
	/// <summary>
	/// CheckPlayerWin treats an empty list here as a player win; CheckNullUnit strips destroyed
	/// entries from it every 1.02 seconds.
	/// </summary>
	public List<Unit> enemyUnitList	= new List<Unit>	();
	/// <summary>
	/// Indexed by formation slot and filled by CreatUnitsToPoses only where it already has that
	/// many entries; ImportEnemyHp and ExportEnemyHp read it by the same slot.
	/// </summary>
	public List<Unit> enemyUnitListBackUp	= new List<Unit>	();//for check back
	/// <summary>
	/// Hp recorded per enemy slot when the unit is created; ExportEnemyHp writes it after the slash
	/// of each entry.
	/// </summary>
	public int[] enemyUnitHp	;//record enemy's hp
	
	//list for active bullet
	public List<Bullet> playerMissileList	= new List<Bullet>	();
	/// <summary>
	/// SearchAMissile looks in the opposite side's list, so a player-side search returns an enemy
	/// missile.
	/// </summary>
	public List<Bullet> enemyMissileList	= new List<Bullet>	();
	
	public Transform playerBaseContainer	;
	public Transform enemyBaseContainer	;
	
	public Base	playerBase	;
	public Base	enemyBase	;
	
	public float playerBaseZ	;
	/// <summary>
	/// Taken from the base containers after Start has shifted them for the land length.
	/// </summary>
	public float enemyBaseZ	;
	
	//birthpos for player
	public Transform playerBirthPos	;//transform of the player side birth position
	public Transform enemyBirthPos	;//transform of the enemy side birth position
	public Transform commanderBirthPos	;//transform of the commander birth position
	
	/// <summary>
	/// Index i of the pos arrays below refers to an entry of these arrays, so their lengths must
	/// cover every value stored there.
	/// </summary>
	public Transform[] playerUnitPoses	;//array of transform for unit pos
	public Transform[] enemyUnitPoses	;//array of transform for unit pos
	public Transform[] allieUnitPoses	;//array of transform for unit pos
	
	public Transform[] enemyFortressPoses	;//array of transform for unit pos
	
	/// <summary>
	/// Slot i holds the index of the pose its unit stands on; for example [2,1,0] puts unit 0 on
	/// pose 2 and unit 2 on pose 0.
	/// </summary>
	public int[] playerUnitPosArray	;//array of int that decleare which part of the unit is at which unit pos, value means array index
	public int[] enemyUnitPosArray	;
	
	/// <summary>
	/// Parallel to the pos arrays; CreatUnitsToPoses fills slots 0–8, and slot 9 holds an ally
	/// unit.
	/// </summary>
	public Transform[] playerUnitTFArray	;//array of unit's transform, for rearange units
	public Transform[] enemyUnitTFArray	;
	
	public UICamera nguiCamera	;
	public LayerMask prpareLayer	;
	public LayerMask gameLayer	;
	
	public bool arrangePhase	;//game start at the arrangement phase
	
	public bool panelFlashPhase	;
	
	public GameObject toBattleButton	;
	public GameObject returnButton	;
	
	public GameObject[] animators	;//go array contain animator to trigger

	public UILabel skipLabel	;
	public Collider skipCol	;
	
	public Transform prparePhaseCameraPos	;//pos and flat at the beginning
	
	/// <summary>
	/// World distance covered by one screen pixel, measured in Start; MovingUnit multiplies finger
	/// movement by it so a dragged unit follows the finger.
	/// </summary>
	public float pixelSize	;

	/// <summary>
	/// -1 means no unit is being dragged; otherwise it is a slot in playerUnitTFArray and
	/// playerUnitPosArray.
	/// </summary>
	public int movingUnitIndex	;
	public bool unitMoved	;//is player dragged their unit to other place, will effect the pvp's need
	
	/// <summary>
	/// Seconds left after EndArrangePhase sets it to 1.25; Update counts it down to zero or just
	/// below.
	/// </summary>
	public float afterGo	;
	
	public GameObject upIronBar	;
	public GameObject downIronBar	;
	public iTween.EaseType uiFlyType	;
	public iTween.EaseType tankPickType	;
	
	public GameObject sparkEffect	;
	
	public GameObject toBattleButtonGroup	;
	public GameObject skipButton	;
	public GameObject skipMask	;
	
	/// <summary>
	/// Seconds of battle time, counted only after the arrange phase; mode 13055 compares it with
	/// totalBossTime.
	/// </summary>
	public double gameStartTime	;

	public Player	player	;
	public Player	enemy	;
	public Player allie	;
	
	public Unit playerUnit	;
	
	public bool tapToAttack	=true	;
	
	/// <summary>
	/// Set by ClickEnemy; SearchATarget returns it for any player-side search until its state
	/// becomes waitForExplod.
	/// </summary>
	public Unit forceEnemyUnit	;
	
	public GameObject heroModeNoNeedGrid	;
	
	public Unit unitBasePrefab	;
	public Bullet[] bulletPrefabs	;
	public AreaDamage areaDamagePrefab	;
	/// <summary>
	/// Running id for each area damage or repair call, wrapping back to 0 after passing 10000.
	/// </summary>
	public int	areaDamageIndex	;
	public Support[] supportPrefab	;
	public SupportPlane[] supportPlanes	;
	public PushBall pushBallPrefab	;
	
	public Transform	nukePrefab	;
	
	public Mine minePrefab	;
	
	public UnitHealthBar	unitHealthBarPrefab	;
	public Transform	unitHealthBarRoot	;
	public DamageText	damageTextPrefab	;
	public BattlePowerMetor	battlePowerMetorPrefab	;
	public NavHelper navHelper	;
	
	public ParticleSystemClass[]	exploPS	;//particle system for explosion
	public ParticleSystemClass[]	hitPS	;//particle system for projecitle hit
	public ParticleSystemClass	trailPS	;//particle system for moving track
	public ParticleSystemClass	smokePS	;//particle system for smoke
	public Color32	smokeStartColor	;//start color for smoke
	
	public Color32	smokeEndColor	;
	
	public Transform turretExploPrefab	;//prefab for exploded turret
	/// <summary>
	/// Seconds until the commander is rebuilt; CommanderDead sets it and Update shows and counts it
	/// down.
	/// </summary>
	public float reviveTime	;
	/// <summary>
	/// Text in several languages joined by "{l}", with "{time}" replaced by the countdown in
	/// Update.
	/// </summary>
	public string heroDamaged	;
	public TextMesh	screenText	, screenTextShadow	;
	public GameObject heroControlPad	;
	
	public UnitData heroData	;
	public GameObject heroNav	;

	public static	bool	bossFinish	;
	
	public float bossDps	;//boss dps parameters
	public float bossDamage	;
	public GameObject bossTimer	;
	
	public bool skillTesting	;

	/// <summary>
	/// The skill arrays are parallel and indexed by support index; CreatSupport copies
	/// skillCoolDown into skillCurCooldown and Update counts it to zero.
	/// </summary>
	public float[]	skillCurCooldown	;
	public float[]	skillCoolDown	;
	public float[]	skillPrice	;
	public bool[]	skillCanUse	;
	public int[]	skillLevel;
		
	/// <summary>
	/// Budget measured in build time: each spawn in Update subtracts that unit's build time, so a
	/// budget of 3 with build times of 1 gives three units, one every 0.2 seconds.
	/// </summary>
	public float freeUnit	;
	public float freeUnitCD	;
	
	public Vector3 supportPosition	;
	/// <summary>
	/// Seconds until supportPosition is reset to zero; CreatSupport sets it to 5, or to 2.5 at
	/// player level 2 and above.
	/// </summary>
	public float supportFollowingTime	;
	public GameObject skillButtonGroup	, noSkillButtonGroup;


	/// <summary>
	/// Collects typed characters on desktop platforms; Update clears it whenever one of its watched
	/// sequences triggers.
	/// </summary>
	public string cheatString	;
	
	public Transform	mapTransform	;
	public Material	mapMat	;
	public string[] mapTextures;

	/// <summary>
	/// Fraction of each surviving enemy's hp written by ExportEnemyHp; MenuListener sets it when a
	/// skip loses.
	/// </summary>
	public float enemyRemainRate	;//for pVe damage
	public static float twoStarsDif = 1;//level difficulty param
	public static float threeStarsDif = 1;
	public bool winDelay	;//make player win the battle
	
	public float startStarBp	;//record PS
	public float endStarBp	;
	public static string endStarStr	;
	public static int starRank	;
	/// <summary>
	/// Comma lists parsed in the hero branch of Start, one entry per unit type in order.
	/// </summary>
	public static string	allieBuildCost="500,600,800,1000"	, sovietBuildCost="500,600,800,1000"	;//cost for vs manual mode
	public static string allieBuildTime="1,1.2,1.5,2"	, sovietBuildTime = "1,1.2,1.5,2"	;//time cost for vs manulal mode
	/// <summary>
	/// Unit keys split on "{n}" by GetFakeUnits and looked up in LevelManager.unitPrefabData.
	/// </summary>
	public static string allieUnit = "M5LT{n}BDD{n}B2TT{n}G2GT"	, sovietUnit = "M5LT{n}BDD{n}B2TT{n}G2GT"	;//unit that is for both side
	/// <summary>
	/// Three entries each, indexed by selectedLevelDiffcult, so that value must stay below 3 with
	/// these defaults.
	/// </summary>
	public static string playerIncome = "200,200,200"	, enemyIncome = "200,200,200"	;//income for manual vs mode
	public static string playerStrenge = "1,1,1"	, enemyStrenge = "1,1,1"	;//strenge for manual vs mode
	
	/// <summary>
	/// Multiplier on each unit's remaining hp and attack in the export methods; it stays 1 unless
	/// MenuListener wins by skip.
	/// </summary>
	private float remainRateAfterSkip	= 1;//when skip unit won't remain

	/// <summary>
	/// Seconds of battle in mode 13055 before Update calls the closing support strike.
	/// </summary>
	public static	float	totalBossTime	= 40;//boss TZ

	//for C#
	public static	string	CSPauseInfo	= "Do you want to skip the battle, commander?{l}指挥官,是否跳过战斗?";
	public static	string	CSPauseYes	= "Skip{l}跳过";
	public static	string	CSPauseNo	= "Resume{l}返回";
	public static	string	CSEnemyEscaped	= "Enemy escaped.{l}敌军已经撤退。";

	public GameObject[] turtReporters	;
	public List<TurtMove> moves	;

	/// <summary>
	/// Scratch values shared by the search and export methods; each method overwrites them, so
	/// their values mean nothing between calls.
	/// </summary>
	private float foo	;
	private Vector3 tempVector3	;
	#endregion
	
	#region Initialization
	/// <summary>
	/// Static state survives a scene reload, so the singleton and battleFinish are reset here
	/// before any Start runs.
	/// </summary>
	public void Awake ()
	{
		singleTon = this;
		
		battleFinish = false;
		
		// -1 hands the frame rate back to the platform default.
		Application.targetFrameRate = -1;
	}
	
	/// <summary>
	/// Runs as a coroutine, so the setup before the first yield finishes in the first frame and the
	/// formation layout happens a frame later.
	/// </summary>
	public IEnumerator Start ()
	{
		// put map in the right place
		Vector3 baseMapBottomLeft	= MainCamera.singleTon.myCamera.ScreenToWorldPoint(new Vector3(0,0,0));
		// Points one pixel apart vertically at the bottom left, so the distance between them is
		// the world size of one pixel.
		Vector3 baseMapBottomRight	= MainCamera.singleTon.myCamera.ScreenToWorldPoint(new Vector3(0,1,0));
		//get one pixel length
		pixelSize = (baseMapBottomRight - baseMapBottomLeft).magnitude;
		
		// Land length clamped to 0.6–3; it scales the map and moves both bases.
		float	space = GlobalOption.selectedLevel.levelLandLength;	//land length
		
		if(space < 0.6f)	space = 0.6f;
		else if(space > 3)	space	= 3;
		
		Vector3 mapScale = mapTransform.localScale;
		// With space 1 the map is stretched by 1.5 and the texture repeats 3 times; with space 2
		// the stretch is 2.5 and it repeats 5 times, so the texture density stays fixed.
		mapScale.y = (space+0.5f) * mapScale.y;
		mapTransform.localScale = mapScale;
		Vector2 mapTexScale = mapMat.mainTextureScale;
		mapTexScale.y = 2 * (space+0.5f);
		mapMat.mainTextureScale = mapTexScale;
		
		// Land types beyond the texture list keep whatever texture the material already had.
		if(GlobalOption.selectedLevel.levelLandType < mapTextures.Length)	mapMat.mainTexture = Resources.Load("BattleGround/"+ mapTextures[GlobalOption.selectedLevel.levelLandType]) as Texture2D;
		
		Vector3 playerBasePos = playerBaseContainer.position;
		// Each base moves 28.125 units away from the centre per land length above 1; at space 3
		// each moves 56.25, and at 0.6 each moves 11.25 inward.
		playerBasePos.z = playerBasePos.z - (space-1) *28.125f;
		playerBaseContainer.position = playerBasePos;
		Vector3 enemyBasePos = enemyBaseContainer.position;
		enemyBasePos.z = enemyBasePos.z + (space-1) *28.125f;
		enemyBaseContainer.position = enemyBasePos;
		
		playerBaseZ = playerBaseContainer.position.z;
		enemyBaseZ = enemyBaseContainer.position.z;
		
		//asign the player's unit data
		if(GlobalOption.gameMode == (int)GameModes.PVE || GlobalOption.gameMode == 2 || GlobalOption.gameMode == 3 || GlobalOption.gameMode == 6 || GlobalOption.gameMode == 13055)	//normal game
		{
			player.myFaction = GlobalOption.playerFaction;	
			// Copies only as many units as both arrays hold; extra player units are left out.
			for(var i=0; i<Mathf.Min(player.myUnits.Length, PlayerData.singleTon.playerUnits.Count); i++)	player.myUnits[i] = PlayerData.singleTon.playerUnits[i];
			
			// Player formation comes from the saved string, so a changed layout carries from
			// battle to battle.
			ImportUnitPos(playerUnitPosArray, PlayerData.singleTon.playerUnitsBattleArrangeStr);
			
			enemy.isNpcEnemy = true;
			
			// Mode 13055 reads no level units and instead scales player damage by
			// BossFightManager.myBuff + 1.
			if(GlobalOption.gameMode != 13055)	GlobalOption.selectedLevel.GetUnits();//get enemy data
			else	player.bonusDamage = player.bonusDamage* (BossFightManager.myBuff+1);
			
			// Empty hash slots leave that enemy unit data untouched; every filled slot takes the
			// level's enemy color.
			for(var j=0; j<Mathf.Min(enemy.myUnits.Length, GlobalOption.selectedLevel.enemyUnitHash.Length); j++)	if(GlobalOption.selectedLevel.enemyUnitHash[j] != null)	{enemy.myUnits[j] = new UnitData();enemy.myUnits[j].ImportUnitData(GlobalOption.selectedLevel.enemyUnitHash[j], null);enemy.myUnits[j].myColor = GlobalOption.selectedLevel.enemyColor;}//import player's Units to unit data
			
			if(GlobalOption.gameMode != 13055)
			{
				// Difficulty 2 or more uses bonus column 2, difficulty 1 uses column 1, anything
				// lower uses column 0; the bonuses multiply the enemy's current values.
				if(GlobalOption.selectedLevelDiffcult >=2)
				{
					enemy.bonusHP = enemy.bonusHP * GlobalOption.selectedLevel.enemyHpBonuses[2];
					enemy.bonusDamage = enemy.bonusDamage * GlobalOption.selectedLevel.enemyAttackBonuses[2];
				}
				else if(GlobalOption.selectedLevelDiffcult >=1)
				{
					enemy.bonusHP = enemy.bonusHP * GlobalOption.selectedLevel.enemyHpBonuses[1];
					enemy.bonusDamage = enemy.bonusDamage * GlobalOption.selectedLevel.enemyAttackBonuses[1];
				}
				else
				{
					enemy.bonusHP = enemy.bonusHP * GlobalOption.selectedLevel.enemyHpBonuses[0];
					enemy.bonusDamage = enemy.bonusDamage * GlobalOption.selectedLevel.enemyAttackBonuses[0];
				}
			}
			
			//load ally data
			if(GlobalOption.selectedFriend != null)
			{
				// Without a selected friend the ally Player is disabled rather than filled.
				allie.IntiFromFriendDataAsAlly(GlobalOption.selectedFriend);
				allie.GetPvpLevelBonus(GlobalOption.selectedFriend.pvpLevel, GlobalOption.selectedFriend.additionAttack, GlobalOption.selectedFriend.additionHp, false);
			}
			else	allie.enabled = false;
			
			// Players at level 4 or below cannot leave the arrange phase through the return
			// button.
			if(PlayerData.singleTon.playerLevel <= 4)	returnButton.SetActive(false);
		}
		else if(GlobalOption.gameMode == 1 || GlobalOption.gameMode == 4 || GlobalOption.gameMode == 5 || GlobalOption.gameMode == 20 || GlobalOption.gameMode == 21 || GlobalOption.gameMode == 22 || GlobalOption.gameMode == 30 || GlobalOption.gameMode == 31 || GlobalOption.gameMode == 32 || GlobalOption.gameMode == 40 || GlobalOption.gameMode == 98)	//vs mode
		{
			player.myFaction = GlobalOption.playerFaction;
			for(var j1=0; j1<Mathf.Min(player.myUnits.Length, PlayerData.singleTon.playerUnits.Count); j1++)	player.myUnits[j1] = PlayerData.singleTon.playerUnits[j1];
			
			ImportUnitPos(playerUnitPosArray, PlayerData.singleTon.playerUnitsBattleArrangeStr);
		
			// These modes read GlobalOption.selectedFriend without a null check, so a friend must
			// be selected before loading them.
			enemy.IntiFromFriendData(GlobalOption.selectedFriend, 1);
			
			enemy.GetPvpLevelBonus(GlobalOption.selectedFriend.pvpLevel, GlobalOption.selectedFriend.additionAttack, GlobalOption.selectedFriend.additionHp, false);
			
			//load enemy's poses
			ImportUnitPos(enemyUnitPosArray, GlobalOption.selectedFriend.battleFormation);
			
			// The map texture is picked at random here, replacing the one chosen by land type.
			mapMat.mainTexture = Resources.Load("BattleGround/"+ mapTextures[Random.Range(0, mapTextures.Length)]) as Texture2D;		
		}
		else if(GlobalOption.gameMode == 99 || GlobalOption.gameMode == 100)	//classics vs mode
		{
			player.myFaction = GlobalOption.playerFaction;
			enemy.myFaction = 2;
			var allieFakeUnits = GetFakeUnits("AV-SMLT{n}TK-HSHT{n}AV-SMLT{n}TD-LB{n}TK-HBMT{n}TD-LB{n}TK-M48A1MT{n}TK-M48A1MT{n}TK-M48A1MT");
			// The loop body creates each UnitData, and the iterator clause then imports its hash
			// and sets its color before j4 is incremented, so data and color are filled right
			// after creation.
			for(var j4=0; j4<Mathf.Min(player.myUnits.Length, allieFakeUnits.Length); player.myUnits[j4].ImportUnitData(allieFakeUnits[j4], null), player.myUnits[j4].myColor = new Color(0.069f,0.175f,0,0.537f), j4++)	player.myUnits[j4] = new UnitData();
			var sovFakeUnits = GetFakeUnits("TK-T80LT{n}TK-T44MT{n}TK-T80LT{n}AV-T60LT{n}TD-SU152{n}AV-T60LT{n}TK-ISHT{n}TK-ISHT{n}TK-ISHT");
			for(var j5=0; j5<Mathf.Min(enemy.myUnits.Length, sovFakeUnits.Length); enemy.myUnits[j5].ImportUnitData(sovFakeUnits[j5], null), enemy.myUnits[j5].myColor = new Color(0.56f,0.34f,0.16f,0.61f), j5++)	enemy.myUnits[j5] = new UnitData();
			
			// Mode 99 multiplies enemy hp and damage by 1.75, mode 100 by 1.35.
			if(GlobalOption.gameMode == 99)
			{
				enemy.bonusHP = enemy.bonusHP * 1.75f;
				enemy.bonusDamage = enemy.bonusDamage * 1.75f;
			}
			else
			{
				enemy.bonusHP = enemy.bonusHP * 1.35f;
				enemy.bonusDamage = enemy.bonusDamage * 1.35f;
			}
			enemy.isNpcEnemy = true;
			// Both sides are marked as NPC here, so neither army uses the player's own data.
			player.isNpcEnemy = true;
			
			mapMat.mainTexture = Resources.Load("BattleGround/"+ mapTextures[0]) as Texture2D;		
			
			toBattleButtonGroup.SetActive(false);
			// No arrange buttons are shown; the end of Start begins the battle or the tutorial
			// reporter instead.
			returnButton.SetActive(false);
		}
		else if(GlobalOption.gameMode == 199)	//hero mode
		{
			//to let scroll bar can be used for multi touch
			nguiCamera.allowMultiTouch = true;
			
			heroNav.SetActive(true);
			heroData = PlayerData.singleTon.GetTheStrongestUnit();
			AssamblyCommander(heroData);
			
			playerBase.gameObject.SetActive(true);enemyBase.gameObject.SetActive(true);
			
			heroModeNoNeedGrid.SetActive(false);
			
			// Local names that hide the allie field: setup1 equal to "Allie" makes the player the
			// allie side, otherwise the enemy takes that role.
			Player allie = null;
			Player sov = null;
			if(GlobalOption.setup1 == "Allie")	{allie = player; sov = enemy;}
			else	{allie = enemy; sov = player;}
			allie.rtsMode = true;
			sov.rtsMode = true;
			
			//import unit datas
			var fakeUnits = GetFakeUnits(allieUnit);
			// Unit arrays are replaced with one entry per listed key, so their length follows the
			// strings, not the prefab.
			allie.myUnits = new UnitData[fakeUnits.Length];
			for(var j6=0; j6<fakeUnits.Length; allie.myUnits[j6].ImportUnitData(fakeUnits[j6], null), allie.myUnits[j6].myColor = new Color(0.25f,0.25f,1,1), j6++)	allie.myUnits[j6] = new UnitData();
			var fakeUnits2 = GetFakeUnits(sovietUnit);
			sov.myUnits = new UnitData[fakeUnits2.Length];
			for(var j7=0; j7<fakeUnits2.Length; sov.myUnits[j7].ImportUnitData(fakeUnits2[j7], null), sov.myUnits[j7].myColor = new Color(1,0,0,1), j7++)	sov.myUnits[j7] = new UnitData();
			
			allie.myUnitBuildTime = GlobalFormulaForEquipSystem.StringToFloatArray(allieBuildTime, ",");
			allie.myUnitBuildCost = GlobalFormulaForEquipSystem.StringToIntArray(allieBuildCost, ",");
			sov.myUnitBuildTime = GlobalFormulaForEquipSystem.StringToFloatArray(sovietBuildTime, ",");
			sov.myUnitBuildCost = GlobalFormulaForEquipSystem.StringToIntArray(sovietBuildCost, ",");
			
			var	playerIncomeArray = GlobalFormulaForEquipSystem.StringToFloatArray(playerIncome, ",");
			var	enemyIncomeArray = GlobalFormulaForEquipSystem.StringToFloatArray(enemyIncome, ",");
			var	playerStrengeArray = GlobalFormulaForEquipSystem.StringToFloatArray(playerStrenge, ",");
			var	enemyStrengeArray = GlobalFormulaForEquipSystem.StringToFloatArray(enemyStrenge, ",");
			// Each income and strength array is indexed by difficulty, so all four strings need
			// more entries than the difficulty value.
			player.resourceIncome = playerIncomeArray[GlobalOption.selectedLevelDiffcult];
			enemy.resourceIncome = enemyIncomeArray[GlobalOption.selectedLevelDiffcult];
			player.bonusHP = player.bonusHP * playerStrengeArray[GlobalOption.selectedLevelDiffcult];
			player.bonusDamage = player.bonusDamage * playerStrengeArray[GlobalOption.selectedLevelDiffcult];
			enemy.bonusHP = enemy.bonusHP * enemyStrengeArray[GlobalOption.selectedLevelDiffcult];
			enemy.bonusDamage = enemy.bonusDamage * enemyStrengeArray[GlobalOption.selectedLevelDiffcult];
			
		}

		//buff before game, effect player only
		if(GlobalOption.gameMode != 99 && GlobalOption.gameMode != 100 && GlobalOption.gameMode != 199)
		{
			// A buff counts only while Timer reports time left for it; its effect is added to 1,
			// so an effect of 0.2 gives 20 percent more damage.
			if(Timer.singleTon.GetBuffTime("BUFF3") > 0)	player.bonusDamage = player.bonusDamage* (1+ItemManager.singleTon.myItemDic["BUFF3"].effect);
			if(Timer.singleTon.GetBuffTime("BUFF4") > 0)	player.bonusHP = player.bonusHP* (1+ItemManager.singleTon.myItemDic["BUFF4"].effect);
		}
		
		if(GlobalOption.gameMode != 199)
		{
			// Both checks run for the rest of the scene; CheckPlayerWin stops itself once a result
			// is decided.
			StartCoroutine	(CheckPlayerWin());
			
			StartCoroutine(CheckNullUnit());
			
			yield return 0;
			
			// Mode 13055 places enemies on the fortress poses instead of the normal enemy poses.
			if(GlobalOption.gameMode == 13055)	enemyUnitPoses = enemyFortressPoses;
			
			// Moves every unit transform created so far onto the pose its slot names in the pos
			// array.
			RearrangeUnit	(playerUnitPosArray, playerUnitTFArray, playerUnitPoses);
			RearrangeUnit	(enemyUnitPosArray, enemyUnitTFArray, enemyUnitPoses);
		}
		
		//game start
		nguiCamera.eventReceiverMask = prpareLayer;
			
		// Modes 99 and 199 skip the arrange phase and start the battle at once; mode 100 shows the
		// first tutorial reporter and waits for the player.
		if(GlobalOption.gameMode == 99 || GlobalOption.gameMode == 199)
		{
			if(GlobalOption.gameMode == 99)	turtReporters[3].SetActive(true);
			StartCoroutine(EndArrangePhase());
		}
		else if(GlobalOption.gameMode == 100)	turtReporters[0].SetActive(true);
	}	//IEnumerator
	#endregion
	
	#region logic
	public void	Update ()
	{
		//CREATE RANDOM EFFECT
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WP8Player)
		{
			// Typed sequences trigger a very large area hit at the origin: the first pair hits
			// non-player units, the second hits player units, and the string is then cleared.
			cheatString += Input.inputString;
			if(cheatString.Contains("shabidou") || cheatString.Contains("sbd"))
			{
				CreatAreaDamage(Vector3.zero, 1000000, 10000, 0, -1, null);
				cheatString = "";
			}
			if(cheatString.Contains("hehe") || cheatString.Contains("tdd"))
			{
				CreatAreaDamage(Vector3.zero, 1000000, 10000, 1, -1, null);
				cheatString = "";
			}
		}
		
		//reset support, following 3 second
		if(supportFollowingTime > 0)
		{
			supportFollowingTime = supportFollowingTime - Time.deltaTime;
			if(supportFollowingTime <= 0)	supportPosition = Vector3.zero;
		}
		
		// While revival is pending and no commander birth pose exists, the rest of this frame's
		// Update is skipped.
		if(reviveTime > 0)
		{
			if(!commanderBirthPos)	return;
			// Picks this language's part of heroDamaged and shows the countdown with one decimal,
			// in red over a black shadow.
			var	tempStr = GlobalFormulaForEquipSystem.GetACutFormString(heroDamaged, "{l}",GlobalOption.langIndex);
			tempStr = tempStr.Replace("{time}", reviveTime.ToString("f1"));
			screenText.text = "<color=red>" + tempStr + "</color>";
			screenTextShadow.text = "<color=black>" + tempStr + "</color>";
			reviveTime = reviveTime - Time.deltaTime;
			if(reviveTime <= 0)
			{
				screenText.gameObject.SetActive(false);
				AssamblyCommander(heroData);
			}
		}
		
		//decrease skill curCoolDown
		for(var i=0; i<skillCurCooldown.Length; i++)	if(skillCurCooldown[i] > 0)
		{
			// Skill testing runs cooldowns 100 times faster; either way they stop at zero.
			if(skillTesting)	skillCurCooldown[i] = skillCurCooldown[i] -  Time.deltaTime*100;
			else	skillCurCooldown[i] = skillCurCooldown[i] -  Time.deltaTime;
			if(skillCurCooldown[i] < 0)	skillCurCooldown[i] = 0;
		}
		
		// Spawns at most one free unit per 0.2 seconds while the budget is positive; without valid
		// units the budget is dropped to zero.
		if(freeUnitCD <= 0)
		{
			if(freeUnit > 0)
			{
				if(player.validUnitList.Count == 0)	freeUnit = 0;
				else
				{
					var index = Random.Range(0, player.validUnitList.Count);
					// validUnitList holds prefab indexes, so the random pick first chooses an
					// entry and then reads the prefab index from it.
					index = player.validUnitList[index];
					
					freeUnit = freeUnit - player.myUnitBuildTime[index];
					var	temp = DupPreAssamblyUnit(player.myUnitPrefab[index], player.playerSide, player.mySide);
				}
				freeUnitCD = 0.2f;
			}
		}
		else	freeUnitCD -= Time.deltaTime;
		
		if(afterGo > 0)	afterGo = afterGo - Time.deltaTime;
		
		if(!arrangePhase)
		{
			gameStartTime = gameStartTime + Time.deltaTime;
			// bossFinish is static and makes the strike fire once; it calls support 5 at level 50
			// for the non-player side, aimed at the player's units, without a cooldown.
			if(GlobalOption.gameMode == 13055 && gameStartTime >=totalBossTime && !bossFinish)
			{
				bossFinish = true;
				CreatSupport(5, SearchBestSupportPos(false), 50, false, false);
			}
		}
	}//update
	
	public IEnumerator CheckNullUnit () 
	{
		while(true)
		{
			yield return new WaitForSeconds(1.02f);
			
			// Walks backwards so RemoveAt does not skip the entry that moves into the freed place;
			// destroyed Unity objects test as false.
			if(enemyUnitList.Count > 0)	for(var i=enemyUnitList.Count-1; i>=0; i--)	if(!enemyUnitList[i])	enemyUnitList.RemoveAt(i);
			
			if(playerUnitList.Count > 0)	for(var i1=playerUnitList.Count-1; i1>=0; i1--)	if(!playerUnitList[i1])	playerUnitList.RemoveAt(i1);
		}
	}
	
	/// <summary>
	/// Checks once a second; the first time either side is found empty it only sets winDelay, so
	/// the result comes at the next check that still finds a side empty.
	/// </summary>
	public IEnumerator CheckPlayerWin ()
	{
		while(true)
		{
			yield return new WaitForSeconds(1.0f);
			
			if(battleFinish)	break;
			if(arrangePhase)	continue;
			
			// The enemy side is checked first, so when both lists are empty the player wins.
			if(enemyUnitList.Count == 0)	//player win
			{
				if(!winDelay)	{winDelay = true;continue;}
				
				CountEndStar();
				
				StartCoroutine(BattleResult(true));
				break;
			}
			else if(playerUnitList.Count ==0)	//player lose
			{
				if(!winDelay)	{winDelay = true;continue;}
				
				StartCoroutine(BattleResult(false));
				break;
			}
		}
	}
	
	/// <summary>
	/// Compares remaining strength with the value saved at the end of the arrange phase: at least
	/// 60 percent gives 3 stars, at least 20 percent gives 2, otherwise 1; for example 450 of 1000
	/// gives 2.
	/// </summary>
	public void	CountEndStar ()
	{
		endStarBp = ExportUnitsRemainHpAndAttack(playerSelfUnitList);
		endStarStr = ExportUnitsRemainHpAndAttackStr(playerSelfUnitList);
		if(endStarBp / startStarBp >= 0.6f)	starRank = 3;
		else if(endStarBp / startStarBp >= 0.2f)	starRank = 2;
		else	starRank = 1;
	}

	public IEnumerator TryMoveAUnitNearToPlayer (Unit newUnit)
	{
		// A random horizontal direction scaled to 1–6 units from the commander birth pose.
		var randomPos = Random.onUnitSphere;
		randomPos.y = 0;
		randomPos = randomPos.normalized * Random.Range(1, 6.0f);
		tempVector3 = commanderBirthPos.position + randomPos;

		var newPushBall = Instantiate(pushBallPrefab) as PushBall;
		
		// Waits for the push ball to finish at that spot with the unit's radius before the unit is
		// moved there.
		yield return StartCoroutine(newPushBall.Call(tempVector3, newUnit.chassicSpt.myRadius));
		
		newUnit.myTF.position = tempVector3;
	}

	//search the nearest enemy
	public Unit	SearchATarget (Vector3 pos, bool isPlayerSide)
	{
		return SearchATarget(pos, Vector3.zero, isPlayerSide);
	}
	/// <summary>
	/// Picks the enemy with the smallest squared distance; with a forward vector that value is
	/// multiplied by (angle+1)^0.3, so a unit 80 degrees off counts about 3.74 times farther than
	/// one straight ahead.
	/// </summary>
	public Unit	SearchATarget (Vector3 pos, Vector3 forward, bool isPlayerSide)
	{
		//compar in the enemy's unit list
		List<Unit> enemyUnitList = null;
		
		// A unit chosen by ClickEnemy overrides every player-side search until it is about to
		// explode.
		if(isPlayerSide && forceEnemyUnit && forceEnemyUnit.myStat != UnitStat.waitForExplod)	return forceEnemyUnit;
		
		if(isPlayerSide)	enemyUnitList = this.enemyUnitList;
		else	enemyUnitList = this.playerUnitList;
		
		// With no player units left, an enemy search still returns the commander if it is within
		// 10 units.
		if(enemyUnitList.Count == 0)
		{
			if(isPlayerSide)	return	null;
			else
			{
				if(playerUnit && (pos - playerUnit.myTF.position).magnitude < 10)	return playerUnit;
				else	return null;
			}
		}
		
		var nearestIndex = 0;
		var nearestRange = 999999.0f;
		
		for(var i=0; i<enemyUnitList.Count; i++)
		{
			// Units about to explode are skipped, but index 0 stays the default, so the final
			// checks guard against returning one.
			if(enemyUnitList[i].myStat == UnitStat.waitForExplod)	continue;
			
			tempVector3 = enemyUnitList[i].myTF.position;
			foo = (tempVector3 - pos).sqrMagnitude;
			if(forward != Vector3.zero)	foo *= Mathf.Pow(Vector3.Angle(forward, tempVector3 - pos)+1, 0.3f);
			
			if(foo < nearestRange)
			{
				nearestRange = foo;
				nearestIndex = i;
			}
		}
		if(isPlayerSide)	return ((enemyUnitList[nearestIndex].myStat != UnitStat.waitForExplod)?enemyUnitList[nearestIndex]:null);
		else
		{
			// For enemy searches the commander wins whenever it is closer than the nearest unit
			// found.
			if(playerUnit && (pos - playerUnit.myTF.position).sqrMagnitude < nearestRange)	return playerUnit;
			else	return ((enemyUnitList[nearestIndex].myStat != UnitStat.waitForExplod)?enemyUnitList[nearestIndex]:null);
		}
	}
	
	/// <summary>
	/// Height is ignored by moving each missile to the searcher's height before measuring; the
	/// nearest missile of the opposite side is returned, or null when there are none.
	/// </summary>
	public Bullet	SearchAMissile (Vector3 pos, bool isPlayerSide)
	{
		//compar in the enemy's unit list
		List<Bullet> missiles = null;
		if(isPlayerSide)	missiles = enemyMissileList;
		else	missiles = playerMissileList;
		
		if(missiles.Count == 0)	return null;
		
		var nearestIndex = 0;
		var nearestRange = 999999.0f;
		
		for(var i=0; i<missiles.Count; i++)
		{
			tempVector3 = missiles[i].myTF.position;
			tempVector3.y = pos.y;
			foo = (tempVector3 - pos).sqrMagnitude;
			if(foo < nearestRange)
			{
				nearestRange = foo;
				nearestIndex = i;
			}
		}
		return missiles[nearestIndex];
	}
	
	//search a pos which containing most enemy unit for support
	public Vector3	SearchBestSupportPos (bool isPlayerSide)
	{
		//compar in the enemy's unit list
		List<Unit> enemyUnitList = null;
		
		if(isPlayerSide)	enemyUnitList = this.enemyUnitList;
		else	enemyUnitList = this.playerUnitList;
		
		if(enemyUnitList.Count == 0)	return Vector3.zero;
		if(enemyUnitList.Count == 1)	return enemyUnitList[0].myTF.position;
		if(enemyUnitList.Count == 2)	return ((Random.Range(0, 1.0f) >= 0.5f)?enemyUnitList[1] : enemyUnitList[0]).myTF.position;
		
		Vector3	center = Vector3.zero;
		for(var i=0; i<enemyUnitList.Count; i++)	center = center + enemyUnitList[i].myTF.position;
		center = center / enemyUnitList.Count;
		
		return SearchATarget(center, isPlayerSide).myTF.position;
	}
	
	/// <summary>
	/// Same as SearchBestSupportPos except that with one or two units it always returns the first
	/// one.
	/// </summary>
	public Vector3	SearchBestViewPos (bool isPlayerSide)
	{
		//compar in the enemy's unit list
		List<Unit> enemyUnitList = null;
		
		if(isPlayerSide)	enemyUnitList = this.enemyUnitList;
		else	enemyUnitList = this.playerUnitList;
		
		if(enemyUnitList.Count == 0)	return Vector3.zero;
		if(enemyUnitList.Count == 1 || enemyUnitList.Count == 2)	return enemyUnitList[0].myTF.position;
		
		Vector3	center = Vector3.zero;
		for(var i=0; i<enemyUnitList.Count; i++)	center = center + enemyUnitList[i].myTF.position;
		center = center / enemyUnitList.Count;
		
		return SearchATarget(center, isPlayerSide).myTF.position;
	}
	
	public Base GetEnemyBase (bool isPlayerSide)
	{
		if(isPlayerSide)	return enemyBase;
		else	return playerBase;
	}
	#endregion
	
	#region Function
	//import a given unit's pos array and it's data to create a ready-to display unit
	public Unit PreAssamblyUnit (UnitData data, int playerFiction, bool forDisplay)
	{
		var	newUnit = Instantiate(unitBasePrefab) as Unit;
		if(newUnit.AssamblySelfForDisplay(data, playerFiction, forDisplay))
		{
			newUnit.gameObject.SetActive(forDisplay);
			return newUnit;
		}
		else
		{
			Destroy(newUnit.gameObject);
			return null;
		}
	}

	/// <summary>
	/// Builds the hero unit at the commander birth pose, marks it as hero, gives it interpolated
	/// physics and points the camera and control pad at it; Update calls it again when revival
	/// ends.
	/// </summary>
	public void	AssamblyCommander (UnitData data)
	{
		if(!commanderBirthPos)	{Debug.Log("No Commander Brith Pos!");return;}
		playerUnit = Instantiate(unitBasePrefab) as Unit;
		if(playerUnit.AssamblySelf(data, player.myFaction))	//then, in unit script's awake()
		{
		}
		else
		{
			Destroy(playerUnit.gameObject);
			
			Debug.Log("Commander unit cannot be created, please report this bug.");
			return;
		}
		playerUnit.transform.position = commanderBirthPos.position;
		playerUnit.transform.eulerAngles = commanderBirthPos.eulerAngles;
		
		playerUnit.Inti(true, 0);
		playerUnit.SetUnitAsHero();
		
		playerUnit.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		
		MainCamera.hero = playerUnit;
		heroControlPad.SetActive(true);
		if(MainCamera.singleTon)	MainCamera.singleTon.StartFollowPlayer();
	}
	/// <summary>
	/// Revival time is a sixth of the given value, so 30 gives a 5 second countdown in Update.
	/// </summary>
	public void	CommanderDead (float revTime)
	{
		screenText.gameObject.SetActive(true);
		heroControlPad.SetActive(false);
		reviveTime = revTime/6;
	}

	//create units, and put them to the given pos
	public void CreatUnitsToPoses (Unit[] units, bool isPlayer, int side)
	{
		Transform[]	poses = null;
		if(side == 0)	poses = playerUnitPoses;
		else if(side == 1)		poses = enemyUnitPoses;
		else if(side == 2)	poses = allieUnitPoses;
		
		for(var i=0; i<Mathf.Min(units.Length, 9); i++)
		{
			if(!units[i] || !poses[i])	continue;
			//record the player's unit data
			var	newUnit = Instantiate(units[i]) as Unit;
			// Each copy keeps the source unit's data reference before Inti runs.
			newUnit.myUnitData = units[i].myUnitData;
			
			newUnit.myTF.position = poses[i].position;
			newUnit.myTF.eulerAngles = poses[i].eulerAngles;
			newUnit.Inti(isPlayer, side);
			
			newUnit.gameObject.SetActive(true);
			
			if(side == 0)	playerUnitTFArray[i] = newUnit.myTF;
			else if(side == 1)
			{
				enemyUnitTFArray[i] = newUnit.myTF;
				// Enemy slots are recorded in the backup list and hp array only where the backup
				// list already reaches that slot.
				if(enemyUnitListBackUp.Count > i)
				{
					enemyUnitListBackUp[i] = newUnit;
					enemyUnitHp[i] = (int)newUnit.chassicSpt.GetHp();
				}
			}
			else	playerUnitTFArray[9] = newUnit.myTF;
		}
	}
	
	/// <summary>
	/// Keeps the unit hidden until the push ball at its position finishes, then shows it.
	/// </summary>
	public IEnumerator DisplayLater	(Unit newUnit)
	{
		var newPushBall = Instantiate(pushBallPrefab) as PushBall;
		yield return StartCoroutine(newPushBall.Call(newUnit.myTF.position, newUnit.chassicSpt.myRadius));
		newUnit.gameObject.SetActive(true);
	}

	//when reinforcement need
	public Unit	DupPreAssamblyUnit (Unit target, bool isPlayer, int side)
	{
		var newUnit = Instantiate(target) as Unit;
		newUnit.myUnitData = target.myUnitData;
		if(isPlayer)
		{
			if(!playerBirthPos)	return null;
			newUnit.myTF.position = playerBirthPos.position;
			newUnit.myTF.eulerAngles = playerBirthPos.eulerAngles;
		}
		else
		{
			if(!enemyBirthPos)	return null;
			newUnit.myTF.position = enemyBirthPos.position;
			newUnit.myTF.eulerAngles = enemyBirthPos.eulerAngles;
		}
		Vector3 birthPos = newUnit.myTF.position;
		birthPos.x = birthPos.x + Random.Range(-3.6f, 3.6f);
		newUnit.myTF.position = birthPos;
		newUnit.Inti(isPlayer, side);
		newUnit.gameObject.SetActive(true);
		return newUnit;
	}

	//bullet, could be instant or progressive
	//could target a unit or a pos. 
	//index: 0 normal motar 1 heavy motar 2 flak 3 normal machinegun 4 end-sieging-entrance 5 flak heavy 6 hvy sp for mlrs
	public void	CreatBullet (int index, Transform pos, Unit target, Vector3 targetPos, Unit owner, float damage, float AP, PropAddDic buff)
	{
		CreatBullet(index, pos, target, null, targetPos, owner, damage, AP, buff);
	}
	
	public void	CreatBullet (int index, Transform pos, Bullet target, Vector3 targetPos, Unit owner, float damage, PropAddDic buff)
	{
		CreatBullet(index, pos, null, target, targetPos, owner, damage, -1, buff);
	}
	
	/// <summary>
	/// Each index passes its own value as the sixth argument to the unit overload of Inti: 0.1 for
	/// 0 and 3, 0.3 for 1, 0 for 2 and 5, 0.6 for 4 and 1.8 for 6. Missile targets use the other
	/// overload and get no AP. Any other index creates nothing.
	/// </summary>
	public void	CreatBullet (int index, Transform pos, Unit target, Bullet targetMissile, Vector3 targetPos, Unit owner, float damage, float AP, PropAddDic buff)
	{
		Bullet newBullet = null;
		if(index == 0 || index == 3)	//normal motar, heavy machine gun
		{
			newBullet = Instantiate(bulletPrefabs[index]) as Bullet;
			// Every bullet starts one unit above the firing transform with its rotation.
			newBullet.myTF.position = pos.position + new Vector3(0,1,0);
			newBullet.myTF.rotation = pos.rotation;
			if(target)	
				newBullet.Inti(target ,targetPos, owner, damage, AP, 0.1f, buff);
			else
				newBullet.Inti(targetMissile ,targetPos, owner, damage, 0, buff);
		}
		else if(index == 1)	//heavy flak
		{
			newBullet = Instantiate(bulletPrefabs[index]) as Bullet;
			newBullet.myTF.position = pos.position + new Vector3(0,1,0);
			newBullet.myTF.rotation = pos.rotation;
			if(target)	newBullet.Inti(target, targetPos, owner, damage, AP, 0.3f, buff);
			else	newBullet.Inti(targetMissile, targetPos, owner, damage, 0, buff);
		}
		else if(index == 2 || index == 5)	//flak, heavy machinegun 
		{
			newBullet = Instantiate(bulletPrefabs[index]) as Bullet;
			newBullet.myTF.position = pos.position + new Vector3(0,1,0);
			newBullet.myTF.rotation = pos.rotation;
			if(target)	newBullet.Inti(target, targetPos, owner, damage, AP, 0, buff);
			else	newBullet.Inti(targetMissile, targetPos, owner, damage, 0, buff);
		}
		else if(index == 4)	//end sieging entrance
		{
			newBullet = Instantiate(bulletPrefabs[index]) as Bullet;
			newBullet.myTF.position = pos.position + new Vector3(0,1,0);
			newBullet.myTF.rotation = pos.rotation;
			//something to say, the ap is smaller, because of the shieldWall
			if(target)	newBullet.Inti(target, targetPos, owner, damage, AP, 0.6f, buff);
			else	newBullet.Inti(targetMissile, targetPos, owner, damage, 0, buff);
		}
		else if(index == 6)
		{
			newBullet = Instantiate(bulletPrefabs[index]) as Bullet;
			newBullet.myTF.position = pos.position + new Vector3(0,1,0);
			newBullet.myTF.rotation = pos.rotation;
			if(target)	newBullet.Inti(target, targetPos, owner, damage, AP, 1.8f, buff);
			else	newBullet.Inti(targetMissile, targetPos, owner, damage, 0, buff);
			if(owner)
			{
				// Rarity scales explosion and area size by 0.7 + 0.15 × rarity, so rarity 2 gives
				// 1.0 and rarity 4 gives 1.3.
				newBullet.myExploEffectSize = newBullet.myExploEffectSize * (0.7f + 0.15f*owner.myRarity);
				newBullet.aoeRange = newBullet.aoeRange * (0.7f + 0.15f*owner.myRarity);
			}
		}
	}
	
	public void	CreatMine (Vector3 pos, float damage, int side)
	{
		Mine	newMine = null;
		newMine = Instantiate(minePrefab) as Mine;
		newMine.myTF.position = pos;
		
		newMine.Inti(side, damage);
	}
		
	//a general function for all aoe attack
	public bool CreatAreaDamage	(Vector3 pos, float damage, float radius, int isPlayer, float AP, PropAddDic buff)	{return CreatAreaDamage(pos, damage, radius, isPlayer, true, AP, buff);}
	/// <summary>
	/// isPlayer 2 hits every unit, 1 hits only player-side units and 0 hits only the rest; the
	/// result is true if any hit unit reports damage above zero.
	/// </summary>
	public bool CreatAreaDamage (Vector3 pos, float damage, float radius, int isPlayer, bool dim, float AP, PropAddDic buff)
	{
		// The blast is moved to the birth pose height so the sphere matches the ground units.
		pos.y = playerBirthPos.position.y;
		// Each blast gets a new id passed to every unit it reaches; repair shares the same
		// counter.
		areaDamageIndex = areaDamageIndex + 1;
		if(areaDamageIndex > 10000)	areaDamageIndex = 0;
	
		Collider[] colliderList = null;
		colliderList = Physics.OverlapSphere(pos, radius);
	
		var	unitHit = false;
		
		for(var i=0; i<colliderList.Length; i++)
		{
			// Units are found through the collider's rigidbody, so colliders without one are
			// ignored.
			if(!colliderList[i].attachedRigidbody)	continue;
			var	targetUnit = colliderList[i].attachedRigidbody.GetComponent(typeof(Unit)) as Unit;
			if(!targetUnit)	continue;
			
			if((isPlayer == 2) || (targetUnit.playerSide == true && isPlayer == 1) || (targetUnit.playerSide == false && isPlayer == 0))
				if(targetUnit.UnderAreaAttack(areaDamageIndex, damage, null, pos, radius, dim, AP, buff) > 0)	unitHit = true;
		}
		return unitHit;
	}
	
	//repair a given amount to a given type of unit arround
	public void CreatAreaRepair (Vector3 pos, float repairAmount, float radius, bool isPlayer)
	{
		pos.y = playerBirthPos.position.y;
		areaDamageIndex = areaDamageIndex + 1;
		if(areaDamageIndex > 10000)	areaDamageIndex = 0;
	
		Collider[] colliderList = null;
		colliderList = Physics.OverlapSphere(pos, radius);
	
		for(var i=0; i<colliderList.Length; i++)
		{
			if(!colliderList[i].attachedRigidbody)	continue;
			var	targetUnit = colliderList[i].attachedRigidbody.GetComponent(typeof(Unit)) as Unit;
			if(!targetUnit)	continue;
			
			if(targetUnit.playerSide != isPlayer)	continue;
			targetUnit.BeAreaRepair(areaDamageIndex, repairAmount);
		}
	}
	
	public void CreatSupport (int index, Vector3 pos)
	{
		// The short form uses the player's saved support level, fires for the player side and
		// starts the cooldown.
		CreatSupport(index, pos, SupportManager.singleTon.supportLevel[index], true, true);
	}
	
	public void CreatSupport (int index, Vector3 pos, int level, bool playerSide, bool needCoolingDown)
	{
		if(supportPrefab[index])
		{
			Support	newSupport = Instantiate(supportPrefab[index]) as Support;
			// Only x and z come from the target; the prefab keeps its own height.
			Vector3 supportPos = newSupport.myTF.position;
			supportPos.x = pos.x;
			newSupport.myTF.position = supportPos;
			supportPos = newSupport.myTF.position;
			supportPos.z = pos.z;
			newSupport.myTF.position = supportPos;
			
			newSupport.level = level;
			
			// Damage type 0 marks player-side support and 1 the other side.
			if(playerSide)	newSupport.damageType = 0;
			else	newSupport.damageType = 1;
			
			if(needCoolingDown)	skillCurCooldown[index] = skillCoolDown[index];
			
			// Update clears this after supportFollowingTime runs out.
			supportPosition = pos;
			
			if(PlayerData.singleTon.playerLevel < 2)	supportFollowingTime = 5;
			else	supportFollowingTime = 2.5f;
			//tell everyone where support is
			MainCamera.singleTon.followingPlayer = true;
		}
	}
	
	public void CreatSupportPlane (int index, Transform pos)
	{
		SupportPlane	newPlane = Instantiate(supportPlanes[index]) as SupportPlane;
		newPlane.myTF.position = pos.position;
		newPlane.myTF.rotation = pos.rotation;
	}

	public Transform CreatTurretExplo ()
	{
		return Instantiate(turretExploPrefab) as Transform;
	}

	//create prefab for healthbar
	public UnitHealthBar CreatHealthBarForUnit (Unit unit)
	{
		UnitHealthBar healthBar = null;
		// New bars are parented under unitHealthBarRoot with unit scale so they share one UI
		// space.
		healthBar = Instantiate(unitHealthBarPrefab) as UnitHealthBar;
		healthBar.myUnit = unit;
		
		healthBar.myTF.parent = unitHealthBarRoot;
		healthBar.myTF.localScale = Vector3.one;
		
		return healthBar;
	}
	
	/// <summary>
	/// Copies the prefab's parent and scale so each meter sits in the same UI space as the prefab.
	/// </summary>
	public BattlePowerMetor	CreatBattlePowerMetorForUnit (UnitData data, Transform unitTF)
	{
		BattlePowerMetor metor = null;
		metor = Instantiate(battlePowerMetorPrefab) as BattlePowerMetor;
		
		metor.Inti(data, unitTF);
		
		metor.myTF.parent = battlePowerMetorPrefab.myTF.parent;
		metor.myTF.localScale = battlePowerMetorPrefab.myTF.localScale;
		
		return metor;
	}

	//call effect
	//this because all need a little randomness
	public void CallExplo (int index, Vector3 pos, float radius)	{CallExplo(index, pos, radius, 1);}
	/// <summary>
	/// Uses the new particle system when the entry has a replacement and new effects are on,
	/// passing the radius only if the entry applies size; otherwise the shared legacy emitter is
	/// moved to the spot and emits count particles sized by the radius.
	/// </summary>
	public void	CallExplo (int index, Vector3 pos, float radius, int count)
	{
		if(exploPS[index].switchNewPS && GlobalOption.usingNewEffect)
		{
			if(exploPS[index].ApplySize)
			{
				NewParticleManager.singleTon.ParticleEmit(exploPS[index].switchNewPS, pos, radius);
			}
			else	NewParticleManager.singleTon.ParticleEmit(exploPS[index].switchNewPS, pos);
		}
		else
		{
			exploPS[index].myTF.position = pos;
			
			exploPS[index].myEmitter.startSize = radius;
			
			exploPS[index].myEmitter.Emit(count);
		}
	}
	
	public void	CallHit (int index, Transform pos, Vector3 offset)	{CallHit(index, pos, offset, 0);}
	/// <summary>
	/// Legacy hits copy the transform's rotation and add a yaw between -RandomRot and RandomRot, so
	/// the default of 0 gives no spread.
	/// </summary>
	public void	CallHit (int index, Transform pos, Vector3 offset, float RandomRot)
	{
		if(hitPS[index].switchNewPS && GlobalOption.usingNewEffect)
		{
		if(hitPS[index].ApplySize)
			{
				NewParticleManager.singleTon.ParticleEmit(hitPS[index].switchNewPS, pos.position);
			}
			else	NewParticleManager.singleTon.ParticleEmit(hitPS[index].switchNewPS, pos.position);
		}
		else
		{
			//with random
			hitPS[index].myTF.position = pos.position + offset;
			hitPS[index].myTF.rotation = pos.rotation;
			
			Vector3 hitAngles = hitPS[index].myTF.localEulerAngles;
			hitAngles.y = hitAngles.y + Random.Range(-RandomRot, RandomRot);
			hitPS[index].myTF.localEulerAngles = hitAngles;
			hitPS[index].myEmitter.Emit(1);
		}
	}
	
	public void	CallNuke (Vector3 pos)
	{
		Transform	newNuke = null;
		newNuke = Instantiate(nukePrefab) as Transform;
		newNuke.position = pos;
		AudioManager.PlaySound(5);
	}
	
	public void	CallTankTrail (Vector3 pos, Vector3 dir, float size)
	{
		// Only x and z move; the trail emitter keeps its own height.
		trailPS.myTF.position = new Vector3(pos.x, trailPS.myTF.position.y, pos.z);
		trailPS.myTF.eulerAngles = dir;
		trailPS.myEmitter.startSize = size;
		trailPS.myEmitter.Emit(1);
	}
	
	public void	CallSmoke (Vector3 pos, float badly)
	{
		// badly blends the color from smokeStartColor at 0 to smokeEndColor at 1.
		smokePS.myEmitter.Emit(pos, Vector3.zero, 1.0f, 1.0f, Color32.Lerp(smokeStartColor, smokeEndColor, badly));
	}

	public void	CallDamageText (Vector3 pos, int amount, Unit unit)
	{
		// Does nothing when damage numbers are off; each text copies the prefab's parent and
		// scale.
		if(GlobalOption.enableDamageNum)
		{
			DamageText	newDamageText = Instantiate(damageTextPrefab) as DamageText;
			newDamageText.myTF.position = pos;//first instantiate, then, assign
			newDamageText.myTF.parent = damageTextPrefab.myTF.parent;
			newDamageText.myTF.localScale = damageTextPrefab.myTF.localScale;
			
			newDamageText.Inti(amount, unit);
		}
	}
	#endregion
	
	#region Battle result
	/// <summary>
	/// Sets battleFinish at once, then lowers the time scale by Timer.deltaRealTime each frame
	/// until it reaches zero before any result is shown.
	/// </summary>
	public IEnumerator BattleResult (bool playerWin)
	{
		battleFinish = true;
		
		while(Time.timeScale>0)
		{
			Time.timeScale = Mathf.Max(0, Time.timeScale - Timer.deltaRealTime);
			if(Time.timeScale < 0)	Time.timeScale = 0;
			yield return null;
		}
		
		// Modes 99 and 100 end on a tutorial reporter and sound instead of the result screens.
		if(GlobalOption.gameMode == 99)
		{
			AudioManager.PlaySound(7);
			turtReporters[2].SetActive(true);
			yield break;
		}
		else if(GlobalOption.gameMode == 100)
		{
			AudioManager.PlaySound(6);
			turtReporters[1].SetActive(true);
			yield break;
		}
		
		// Waits for the result animation before the loot and HUD logic starts.
		yield return StartCoroutine(BattleResultManager.singleTon.DisplayAnim(playerWin));
		
		//continue the logic
		StartCoroutine(BattleResultManager.singleTon.DealLootLogicAndDisplayHud(playerWin));
	}
	
	//redo a battle, mainly for fake battle
	public void	FakeBattleReDo ()
	{
		// Reloads the battle scene in mode 100.
		GlobalOption.gameMode = 100;
		StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
	}
	public void	BattleResultResult	(string str)
	{
		// The time scale was left at zero by BattleResult, so it is restored before the menu
		// loads.
		Time.timeScale = 1;
		
		StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Menu"));
	}
	#endregion
	
	#region UI interactive function
	//callback for UI object, player tap menu button
	public void	PlayerTapMenu ()
	{
		// Needs a VIP level above 0 or level 15 unlocked, and no result decided yet.
		if(PlayerData.singleTon.playerVipLevel == 0 && !PlayerData.singleTon.CheckLevelUnlock(15))	return;
		
		if(battleFinish)	return;//do not give response when battle finish
		
		MenuListener();
	}
	
	/// <summary>
	/// Ends the arrange phase: hides the buttons, saves the formation, reports some modes to the
	/// server, plays the bar and intro animations, records starting strength and finally opens
	/// input on the game layer.
	/// </summary>
	public IEnumerator EndArrangePhase ()
	{
		toBattleButton.SetActive(false);
		returnButton.SetActive(false);
		
		// Mode 3 applies saved enemy hp before the battle starts.
		if(GlobalOption.gameMode == 3)	ImportEnemyHp(GlobalOption.selectEvent.loss);
		
		afterGo = 1.25f;	//let gun pointer quit first
		
		if(GlobalOption.gameMode != 99 && GlobalOption.gameMode != 100)
		{
			// The formation is always saved locally but sent to the server only if the player
			// moved a unit.
			PlayerData.singleTon.playerUnitsBattleArrangeStr = ExportUnitPos(playerUnitPosArray);
			
			if(unitMoved)
			{
				var form = new WWWForm();
				form.AddField("formation", ExportUnitPos(playerUnitPosArray));
				var	resultHash = new NetDataHash();
				StartCoroutine(NetDatatransformer.singleTon.SendData("equip/set_formation/", form, resultHash, false));
			}
		}
		
		if(GlobalOption.gameMode == 1)	//vs
		{
			//report vs status
			var form1 = new WWWForm();
			var resultHash1 = new NetDataHash();
			StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/preprocess2/", form1, resultHash1, false));
		}
		else if(GlobalOption.gameMode == 4)
		{
			var form2 = new WWWForm();
			var resultHash2 = new NetDataHash();
			StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/actv/pvp_preprocess2/", form2, resultHash2, false));
		}
		else if(GlobalOption.gameMode == 5)
		{
			var form3 = new WWWForm();
			var resultHash3 = new NetDataHash();
			StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/actv/pvp_robot_preprocess2/", form3, resultHash3, false));
		}
		else if(GlobalOption.gameMode == 13055)	SwitchSkillOff();

		panelFlashPhase = true;
		// Input is blocked while the bars slide out.
		nguiCamera.eventReceiverMask = 0;
		
		if(upIronBar)	iTween.MoveTo(upIronBar	, iTween.Hash("x", -1000, "easeType",uiFlyType,"islocal",true,"time", 1));
		if(downIronBar)	iTween.MoveTo(downIronBar	, iTween.Hash("x", 1000, "easeType",uiFlyType,"islocal",true,"time", 1));
		
		if(sparkEffect)	sparkEffect.SetActive(true);
		
		// Mode 99 skips the wait, so the bars are hidden at once.
		if(GlobalOption.gameMode != 99)	yield return new WaitForSeconds(1.25f);
		
		if(upIronBar)	upIronBar.SetActive(false);if(downIronBar)	downIronBar.SetActive(false);
		
		if(GlobalOption.gameMode == 199)
		{
			animators[2].SetActive(true);
			animators[2].SendMessage("Play",true, SendMessageOptions.DontRequireReceiver);
		}
		else if(GlobalOption.gameMode != 1 && GlobalOption.gameMode != 99 && GlobalOption.gameMode != 100 && SupportManager.singleTon.supportLevel[0] > 0)
		{
			animators[0].SetActive(true);
			animators[0].SendMessage("Play",true, SendMessageOptions.DontRequireReceiver);
			if(GlobalOption.gameMode == 4)
			{
				skipLabel.color = Color.grey;
				skipCol.enabled = false;
			}
			var skipButtonActive = true;
			// The skip button needs a VIP level above 0 or player level 15, and the selected
			// difficulty must be below the level's recorded progress.
			if(PlayerData.singleTon.playerVipLevel == 0 && PlayerData.singleTon.playerLevel < 15)	skipButtonActive = false;
			if(GlobalOption.selectedLevel.thisLevelProgress <= GlobalOption.selectedLevelDiffcult)	skipButtonActive = false;
			
			skipButton.SetActive(skipButtonActive);
			skipMask.SetActive(!skipButtonActive);
		}
		
		// Baseline for CountEndStar, taken from the player's own units as they stand after the
		// arrange phase.
		startStarBp = ExportUnitsRemainHpAndAttack(playerSelfUnitList);

		if(PlayerData.singleTon.playerLevel < 2 || GlobalOption.gameMode == 199)	tapToAttack = false;
		else	tapToAttack = true;
		
		animators[1].SendMessage("Play",true, SendMessageOptions.DontRequireReceiver);
		
		if(GlobalOption.gameMode == 13055)	bossTimer.SetActive(true);
		
		arrangePhase = false;
		nguiCamera.eventReceiverMask = gameLayer;
	}
	
	public void	SwitchSkillOff ()
	{
		skillButtonGroup.SetActive(false);
		noSkillButtonGroup.SetActive(true);
	}
	
	/// <summary>
	/// Skips the rest of the fight. Mode 13055 adds an estimated damage from each player unit to
	/// bossDamage and counts as a loss. Other modes compare remaining battle rank: if the player is
	/// stronger, or the enemy has none left, it wins with a reduced remaining rate; otherwise it
	/// loses.
	/// </summary>
	public void MenuListener ()
	{
		Time.timeScale = 1;
		if(GlobalOption.gameMode == 13055)
		{
			Vector2	tempV2 = Vector2.zero;
			// Each call receives the previous result's x, so the units' estimates are chained;
			// each y is divided by a random 1.5–3.
			for(var i=0; i<playerUnitList.Count; i++)	{tempV2 = playerUnitList[i].CountDamageDealBeforeDead(tempV2.x, bossDps);bossDamage += tempV2.y / Random.Range(1.5f, 3);}
			StartCoroutine(BattleResult(false));
		}
		else
		{
			var	playerRemainBp = 0.0f;
			var	enemyRemainBp = 0.0f;
			for(var i=0; i<playerUnitList.Count; i++)	playerRemainBp += playerUnitList[i].CountRemainBattleRank();
			for(var i1=0; i1<enemyUnitList.Count; i1++)	enemyRemainBp += enemyUnitList[i1].CountRemainBattleRank();
			
			var skipRate = 1.0f;
			
			if(playerRemainBp > (enemyRemainBp * skipRate)|| enemyRemainBp <= 0)
			{
				// Player 300 against enemy 100 gives a remaining rate of 0.667, which then scales
				// every unit's exported hp and attack.
				remainRateAfterSkip = (playerRemainBp - enemyRemainBp*skipRate) / playerRemainBp;
				CountEndStar()	;
				StartCoroutine(BattleResult(true));
			}
			else
			{
				// Player 100 against enemy 200 gives 1 - 10000 / 60000 = 0.833 of each enemy's hp
				// kept in ExportEnemyHp.
				enemyRemainRate = 1 - (playerRemainBp*playerRemainBp) / (enemyRemainBp*enemyRemainBp*1.5f);
				StartCoroutine(BattleResult(false));
			}
		}
	}
	#endregion
	
	#region Pre game unit tool
	/// <summary>
	/// Snaps each existing unit transform onto the pose its slot names in the index array; both
	/// arrays must cover every slot of UnitTF.
	/// </summary>
	public void	RearrangeUnit (int[] index, Transform[] UnitTF, Transform[] pos)
	{
		for(var i=0; i<UnitTF.Length; i++)	if(UnitTF[i])	
		{
			UnitTF[i].position = pos[index[i]].position;
			UnitTF[i].eulerAngles = pos[index[i]].eulerAngles;
		}
	}
	
	public void	RearrangeUnitWithAnim (int[] index, Transform[] UnitTF, Transform[] pos)
	{
		for(var i=0; i<UnitTF.Length; i++)	if(UnitTF[i])
		{
			// Units more than 0.1 away slide there in 0.1 seconds; closer ones are placed at once.
			if(Vector3.Distance(UnitTF[i].position, pos[index[i]].position) > 0.1f)
			{
				iTween.MoveTo(UnitTF[i].gameObject, iTween.Hash("position", pos[index[i]].position, "easeType",tankPickType,"time", 0.1f));
				UnitTF[i].eulerAngles = pos[index[i]].eulerAngles;
			}
			else
			{
				UnitTF[i].position = pos[index[i]].position;
				UnitTF[i].eulerAngles = pos[index[i]].eulerAngles;
			}
		}
	}
	
	//function to translate unit pos, to make it follow finger
	public void	SelectUnit (int index)
	{
		movingUnitIndex = -1;
		for(var i=0; i<playerUnitPosArray.Length; i++)	if(playerUnitPosArray[i] == index && playerUnitTFArray[i])
		{
			if(playerUnitTFArray[i].gameObject.GetComponent(typeof(iTween)))	return;
			playerUnitTFArray[i].SendMessage("ResetScale", SendMessageOptions.DontRequireReceiver);
			
			movingUnitIndex = i;
			
			Vector3 liftedPos = playerUnitTFArray[i].position;
			liftedPos.y = liftedPos.y+15;
			playerUnitTFArray[i].position = liftedPos;
			Vector3 pickScale = playerUnitTFArray[i].transform.localScale;
			pickScale.x = pickScale.x*1.5f;
			pickScale.z = pickScale.z*1.5f;
			playerUnitTFArray[i].transform.localScale = pickScale;
		}
	}
	
	public void	MovingUnit (Vector2 delta)
	{
		if(movingUnitIndex == -1)	return;
		// Finger movement in pixels becomes world x and z through pixelSize.
		playerUnitTFArray[movingUnitIndex].position = playerUnitTFArray[movingUnitIndex].position + new Vector3(delta.x* pixelSize, 0, delta.y* pixelSize);
	}
	
	public void	DropUnit (int index)
	{
		// Undoes the 1.5 pick scale over 0.1 seconds.
		if(movingUnitIndex != -1 && playerUnitTFArray != null)	iTween.ScaleBy(playerUnitTFArray[movingUnitIndex].gameObject, iTween.Hash("x", 1/1.5f,"z", 1/1.5f, "easeType",tankPickType,"time", 0.1f));
		
		// In mode 100 only the listed tutorial swaps are allowed, in either direction; a wrong
		// drop sends the unit back through ReleaseUnit.
		if(GlobalOption.gameMode == 100)
		{
			var	isWrong = true;
			if(moves.Count != 0)	foreach(TurtMove move in moves)
			{
				if((movingUnitIndex == move.form && index == move.to) || (movingUnitIndex == move.to && index == move.form))
				{
					isWrong = false;
					move.arrow.SetActive(false);
					// Removing from the list is fine here because the loop breaks right after.
					moves.Remove(move);
					if(moves.Count == 0)
					{
						TurtManager.singleTon.ReportTurtComplete("FakeBattle_1");
						toBattleButtonGroup.SetActive(true);
					}
					
					break;
				}
			}
			if(isWrong)
			{
				StartCoroutine(ReleaseUnit());
				return;
			}
		}
		
		if(index == 2 && movingUnitIndex == 1)	TurtManager.singleTon.ReportTurtComplete("SecondBattle_6");
		
		if(movingUnitIndex == -1)	return;
		
		// Swap: the unit on the target pose takes the dragged unit's old pose, then the dragged
		// unit takes the target; [0,1,2] with slot 0 dropped on pose 2 gives [2,1,0].
		for(var i=0; i<playerUnitPosArray.Length; i++)	if(playerUnitPosArray[i] == index)	playerUnitPosArray[i] = playerUnitPosArray[movingUnitIndex];

		
		playerUnitPosArray[movingUnitIndex] = index;	
		
		movingUnitIndex = -1;
		
		unitMoved = true;
	}
	
	//for turtorials
	public IEnumerator ReleaseUnit ()
	{
		// Waits a frame before shrinking the lifted unit and sliding every unit back to its
		// recorded pose.
		yield return 0;
		if(movingUnitIndex != -1)
		{
			iTween.ScaleBy(playerUnitTFArray[movingUnitIndex].gameObject, iTween.Hash("x", 1/1.5f,"z", 1/1.5f, "easeType",tankPickType,"time", 0.1f));
			movingUnitIndex = -1;
		}
		RearrangeUnitWithAnim(playerUnitPosArray, playerUnitTFArray, playerUnitPoses);
	}
	
	/// <summary>
	/// Parts that fail to parse become 0, and slots beyond the string's parts keep their values.
	/// </summary>
	public void	ImportUnitPos (int[] posArray, string data)
	{
		var	tempStrs = data.Split(new string[]{"{n}"},System.StringSplitOptions.None);
		for(var i=0; i<Mathf.Min(tempStrs.Length, posArray.Length); i++)	int.TryParse(tempStrs[i], out posArray[i]);
	}
	
	public string ExportUnitPos (int[] posArray)
	{
		var	tempStr = "";
		// Adds "{n}" before every value but the first, so [2,1,0] gives "2{n}1{n}0", the format
		// ImportUnitPos reads.
		for(var i=0; i<posArray.Length; tempStr = tempStr + "" + posArray[i],i++)	if(i!=0)	tempStr = tempStr + "{n}";
		return tempStr;
	}
	#endregion
	
	#region miscellaneous
	public void	QuitFromStart ()	{BattleResultManager.singleTon.Quit();}
		
	//declear which unit to create in the battle
	public Hashtable[] GetFakeUnits (string str)
	{
		var	tempStrs = str.Split(new string[]{"{n}"},System.StringSplitOptions.None);
		var fakeUnits = new Hashtable[tempStrs.Length];
		for(var i=0; i<tempStrs.Length; i++)
		{
			if(string.IsNullOrEmpty(tempStrs[i])) continue;
			if(!LevelManager.singleTon.unitPrefabData.ContainsKey(tempStrs[i]))	continue;
			fakeUnits[i] = LevelManager.singleTon.unitPrefabData[tempStrs[i]] as Hashtable;
		}
		return fakeUnits;
	}
	
	public	NavHelper CallNavHelper()
	{
		NavHelper	newNavHelper = null;
		// Returns null when no helper prefab is set.
		if(navHelper)	newNavHelper = Instantiate(navHelper) as NavHelper;
		return newNavHelper;
	}

	/// <summary>
	/// Finds the non-player unit nearest to the touch inside a radius of 1 on the ground plane and
	/// makes every player unit switch to it; SearchATarget then keeps returning it.
	/// </summary>
	public void	ClickEnemy ()
	{
		if(!tapToAttack)	return;
		
		// The touch is mapped to world space and set to the birth pose height, matching the area
		// damage checks.
		var	touchPos = MainCamera.singleTon.myCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);touchPos.y = playerBirthPos.position.y;
		Collider[] colliderList = null;
		colliderList = Physics.OverlapSphere(touchPos, 1);
		Unit targetUnit = null;
		
		foo = 999;
		for(var i=0; i<colliderList.Length; i++)
		{
			//from collider to unit, the most important bridge
			if(!colliderList[i].attachedRigidbody)	continue;
			var	thisUnit = colliderList[i].attachedRigidbody.GetComponent(typeof(Unit)) as Unit;
			if(!thisUnit || thisUnit.myStat == UnitStat.waitForExplod)	continue;
			
			//check if the new unit is nearer to player
			if(!thisUnit.playerSide)
			{
				if(Vector3.Distance(touchPos, thisUnit.myTF.position) < foo)
				{
					targetUnit = thisUnit;
					foo = Vector3.Distance(touchPos, thisUnit.myTF.position);
				}
			}
		}
		if(targetUnit)
		{
			//make all the player's units focus it
			forceEnemyUnit = targetUnit;
			for(var j=0; j<playerUnitList.Count; j++)	if(playerUnitList[j])	StartCoroutine(playerUnitList[j].ForceChangeTarget(targetUnit));
		}
	}

	/// <summary>
	/// Applies one part per backup enemy slot; an empty string or a single part does nothing.
	/// </summary>
	public void	ImportEnemyHp (string str)
	{
		if(string.IsNullOrEmpty(str))	return;
		var	tempStrs = str.Split(new string[]{"{n}"},System.StringSplitOptions.None);
		if(tempStrs.Length > 1)	for(var i=0; i<Mathf.Min(enemyUnitListBackUp.Count, tempStrs.Length); i++)	if(enemyUnitListBackUp[i])	enemyUnitListBackUp[i].ApplyHp(tempStrs[i]);
	}
	
	/// <summary>
	/// Each slot writes current hp, "/", recorded hp and "{n}": hp 400 at rate 0.5 with 800
	/// recorded gives "200/800{n}". A missing unit or a negative hp writes 0; otherwise the value
	/// is at least 1.
	/// </summary>
	public string	ExportEnemyHp ()
	{
		var	tempStr = "";

		for(var i=0; i<enemyUnitHp.Length; tempStr = tempStr + "/", tempStr = tempStr + Mathf.Floor(enemyUnitHp[i]), tempStr = tempStr + "{n}", i++)
		{
			//sometimes, the unit may destroyed, so, the hp can not counted properly
			if(!enemyUnitListBackUp[i])	tempStr = tempStr + "" + 0;
			else
			{
				foo = enemyUnitListBackUp[i].chassicSpt.GetHp(); 
				if(foo < 0)	tempStr = tempStr + "" + 0;
				else	tempStr = tempStr + "" + Mathf.Max(1, Mathf.Floor(enemyRemainRate * enemyUnitListBackUp[i].chassicSpt.GetHp()));
			}
		}
		return tempStr;
	}
	
	//export battle info to upload
	public string ExportUnitsRemainHpAndAttackStr (List<Unit> units)
	{
		string	tempStr = null;
		foreach(Unit thisUnit in units)
		{
			if(!thisUnit)	continue;
			
			var	remainData = thisUnit.CountRemainHpAndAttack()* remainRateAfterSkip;
			if(remainData.x <= 0 || remainData.y == 0)	continue;
			tempStr = tempStr + Mathf.Floor(remainData.x) + "," + Mathf.Floor(remainData.y) + ",";	
		}
		return tempStr;
	}
	/// <summary>
	/// Adds floored x times UnitData.bpValueDPS and floored y times UnitData.bpValueHP for each
	/// qualifying unit, with values scaled by remainRateAfterSkip.
	/// </summary>
	public float ExportUnitsRemainHpAndAttack (List<Unit> units)
	{
		var	num = 0.0f;
		foreach(Unit thisUnit in units)
		{
			if(!thisUnit)	continue;
			
			var	remainData = thisUnit.CountRemainHpAndAttack()* remainRateAfterSkip;
			if(remainData.x <= 0 || remainData.y == 0)	continue;
			num = num + Mathf.Floor(remainData.x)* UnitData.bpValueDPS + Mathf.Floor(remainData.y)* UnitData.bpValueHP;	
		}
		return num;
	}

	#endregion
	
}
