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

	/// <summary>Level "1_1" of campaign "1", with the keys a level needs; extra is added to its fields.</summary>
	public static string Level(string key, string name, string extra = "")
	{
		return "\"" + key + "\":{\"name\":\"" + name + "\",\"enemy0\":\"TK-A\",\"land\":\"0\",\"length\":\"1\",\"level\":\"1\",\"range\":\"1\",\"speed\":\"1\",\"attack\":\"1,1,1\",\"hp\":\"1,1,1\",\"icon\":\"i\","
			+ "\"money\":[\"100\",\"200\",\"300\"],\"exp1\":[\"10\",\"20\",\"30\"],\"limit\":\"5\"" + extra + "}";
	}

	/// <summary>Loads the tank catalog and the campaigns as the config pull does.</summary>
	public static void Load(string stage = "{\"1\":{\"name\":\"Normandy\"}}", string tollgate = null)
	{
		RandomEquipManager.singleTon.ImportNewAdvancedData(JSON.ParseJSON(Tanks), new Hashtable());
		LevelManager.singleTon.IntiUnitDataFromWeb(JSON.ParseJSON(Tanks));
		LevelManager.singleTon.IntiCampainDataFromWeb(JSON.ParseJSON(stage));
		LevelManager.singleTon.IntiLevelDataFromWeb(JSON.ParseJSON(tollgate ?? "{" + Level("1_1", "Beach") + "}"));
		LevelManager.singleTon.CheckPlayable();
	}

	/// <summary>The player's units as login imports them, one "TK-A" per slot, and the default formation.</summary>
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
