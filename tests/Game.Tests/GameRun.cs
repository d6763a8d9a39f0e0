using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One run of the game as a job sees it: a fresh engine, the game's statics as at launch, no saved prefs, the
/// game-server stand-in with the addresses pointed at it, and the start's first scene.
/// </summary>
public sealed class GameRun : IDisposable
{
	/// <summary>The game's static fields as the first run found them, which every run starts from, as a fresh launch does.</summary>
	static readonly List<KeyValuePair<FieldInfo, object>> launchStatics = typeof(PlayerData).Assembly.GetTypes()
		.Where(type => !type.ContainsGenericParameters)
		.SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(field => !field.IsLiteral && !field.IsInitOnly)
		.Select(field => new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null)))).ToList();

	static object Copy(object value)
	{
		if (value is System.Array array) return array.Clone();
		if (value is Hashtable table) return new Hashtable(table);
		if ((value is IList || value is IDictionary) && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	public readonly GameServer server = new GameServer();

	public GameRun()
	{
		foreach (var launch in launchStatics) launch.Key.SetValue(null, Copy(launch.Value));
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Boot.PointAddressesAt(server.Url);
	}

	/// <summary>The server list of one game server, "s1" named Alpha, at this stand-in.</summary>
	public string ServerList { get { return "{\"v\":\"1\",\"s1\":{\"game\":\"127.0.0.1:" + server.port + "\",\"sfs\":\"127.0.0.1:9933\",\"name\":\"Alpha\",\"new\":\"1\"}}"; } }

	/// <summary>Creates the start's objects and runs frames until the server list is laid out.</summary>
	public void Start(string serverList = null)
	{
		server.Reply("sys/servers/", serverList ?? ServerList);
		Boot.CreateFirstScene();
		Engine.RunUntil(() => ServerSelectManager.singleTon.curServerData != null, 50);
	}

	/// <summary>A player's login reply fields (Ace, level 5), with every field the login reads without a check.</summary>
	public const string Profile = "\"time\":\"2024-05-01-10-00-00\",\"uid\":\"u1\",\"token\":\"t1\",\"playable\":\"1\",\"nickname\":\"Ace\",\"level\":\"5\","
		+ "\"exp\":\"30\",\"upexp\":\"120\",\"money\":\"1500\",\"gem\":\"12\",\"pkg_size\":[\"60\",\"80\",\"20\"],\"elo\":[\"12\",\"1010\"],\"tanks\":{},"
		+ "\"chips\":{},\"tchips\":{},\"tollgate\":{},\"mopup_cd\":\"0\",\"skills\":{},\"formation\":\"1,0,2\",\"tutorial\":\"\","
		+ "\"dailyaward\":{\"recv\":\"true\",\"acc\":\"3\",\"daily\":[\"1\",\"2\"]}";

	/// <summary>Starts unless started, logs in with the profile and these fields (a field given again wins), and runs until "Menu" is loaded.</summary>
	public void LogIn(string fields = null)
	{
		GlobalOption.playerUdid = "dev1";
		if (!PlayerData.singleTon) Start();
		server.Reply("user/login/", "{" + Profile + (fields == null ? "" : "," + fields) + "}");
		Tap(Engine.Spawn<GameStartButton>());
		Engine.RunUntil(() => Application.loadedLevelName == "Menu", 200);
	}

	/// <summary>Taps a GameObject as NGUI does.</summary>
	public static void Tap(Component button) { button.SendMessage("OnClick"); }

	/// <summary>The text of the popup on screen, or null.</summary>
	public static string PopupText
	{
		get
		{
			var popup = PopupManager.singleTon.curDisPlayObj;
			return popup ? popup.GetComponentsInChildren<UILabel>().First(l => l.name == "textLabel").text : null;
		}
	}

	public void Dispose() { server.Dispose(); }
}
