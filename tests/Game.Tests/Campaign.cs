using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the config pull gives the level jobs: the tank catalog, the campaigns and their levels; and the engine assets
/// their scenes hold.
/// </summary>
public static class Campaign
{
	/// <summary>One tank model, "TK-A", as the config's "part" table lists it, and as the enemy unit "TK-A".</summary>
	public const string Tanks = "{\"TK-A\":{\"grade\":\"1\",\"hp\":\"1000\",\"amr\":\"50\",\"spd\":\"5\",\"rpm\":\"90\",\"leading\":\"10\",\"dmg1\":\"100\",\"spd1\":\"2\",\"prc1\":\"50\",\"rpm1\":\"90\",\"rg1\":\"30\"}}";

	/// <summary>One level of the config's "tollgate" table, with the keys a level needs; extra is added to its fields.</summary>
	public static string Level(string key, string name, string extra = "")
	{
		return "\"" + key + "\":{\"name\":\"" + name + "\",\"enemy0\":\"TK-A\",\"land\":\"0\",\"length\":\"1\",\"level\":\"1\",\"range\":\"1\",\"speed\":\"1\",\"attack\":\"1,1,1\",\"hp\":\"1,1,1\",\"icon\":\"i\","
			+ "\"money\":[\"100\",\"200\",\"300\"],\"exp1\":[\"10\",\"20\",\"30\"],\"limit\":\"5\"" + extra + "}";
	}

	/// <summary>Loads the tank catalog and the campaigns as the config pull does.</summary>
	public static void Load(string stage = "{\"1\":{\"name\":\"Normandy\"}}", string tollgate = null)
	{
		LevelManager.tg_sp_cost = 6;
		LevelManager.tg_pve_gem = 20;
		RandomEquipManager.singleTon.ImportNewAdvancedData(JSON.ParseJSON(Tanks), new Hashtable());
		LevelManager.singleTon.IntiUnitDataFromWeb(JSON.ParseJSON(Tanks));
		LevelManager.singleTon.IntiCampainDataFromWeb(JSON.ParseJSON(stage));
		LevelManager.singleTon.IntiLevelDataFromWeb(JSON.ParseJSON(tollgate ?? "{" + Level("1_1", "Beach") + "}"));
		LevelManager.singleTon.CheckPlayable();
	}

	/// <summary>The player's units as login imports them, one "TK-A" per slot, the default formation, room for 100 parts of each kind and 100 industry points.</summary>
	public static void Army(int count)
	{
		string parts = "", tanks = "";
		for (int i = 0; i < count; i++)
		{
			parts += (i > 0 ? "," : "") + "\"p" + i + "\":{\"id\":\"TK-A\",\"lv\":\"1\"}";
			tanks += (i > 0 ? "," : "") + "\"" + i + "\":{\"c\":\"p" + i + "\"}";
		}
		PlayerData.singleTon.playerParts = RandomEquipManager.ImportEquips(JSON.ParseJSON("{" + parts + "}"));
		PlayerData.singleTon.playerUnits = PlayerData.ImportUnits(JSON.ParseJSON("{" + tanks + "}"), PlayerData.singleTon.playerParts, 12);
		PlayerData.singleTon.playerUnitsBattleArrangeStr = "0{n}1{n}2{n}3{n}5{n}6{n}7{n}8{n}9{n}4";
		PlayerData.singleTon.playerBackPackExtend = new[] { 100, 100, 100 };
		PlayerData.singleTon.playerIpFromNet = 100;
	}

	/// <summary>Inactive child objects of a prefab or scene object, as its inspector lists them.</summary>
	public static GameObject[] Children(Component owner, int count)
	{
		var children = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			children[i] = new GameObject(owner.name + i);
			children[i].transform.parent = owner.transform;
			children[i].SetActive(false);
		}
		return children;
	}

	/// <summary>The tutorial pointer a card or row carries, off until a tutorial step turns it on.</summary>
	public static TurtPosReporter Reporter(Component owner)
	{
		var reporter = owner.gameObject.AddComponent<TurtPosReporter>();
		reporter.enabled = false;
		reporter.myIndex = "";
		reporter.myMulitIndex = new string[0];
		reporter.helpObjs = new GameObject[0];
		return reporter;
	}

	/// <summary>A helper row as the helper lists instantiate it.</summary>
	public static BattleAllieDisplayer HelperRow()
	{
		var row = Asset<BattleAllieDisplayer>();
		row.myReporter = Reporter(row);
		return row;
	}

	/// <summary>A prefab of T, as an inspector holds one; its myTF, if it has one, is its own transform.</summary>
	public static T Asset<T>() where T : Component
	{
		var asset = Engine.Prefab<T>();
		var field = typeof(T).GetField("myTF", BindingFlags.Public | BindingFlags.Instance);
		if (field != null) field.SetValue(asset, asset.transform);
		return asset;
	}
}
