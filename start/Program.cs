// The start: what the Unity player does at launch, on the stand-ins. It starts the game-server stand-in with the
// reply folder (--replies DIR, default stubs/GameServer/replies) on a port (--port N or GAME_SERVER_PORT, default
// 37002), points the game's addresses at it, creates the first scene and runs frames until the game loads its next
// scene or the frame limit passes. Run: dotnet run --project start
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string replies = "stubs/GameServer/replies";
		int port = int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "37002");
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--replies") replies = args[i + 1];
			else if (args[i] == "--port") port = int.Parse(args[i + 1]);
		}
		using (var server = new GameServer(replies, port))
		{
			Boot.PointAddressesAt(server.Url);
			Boot.CreateFirstScene();
			Engine.RunUntil(() => Application.loadedLevelName != "Start", 600);
			Debug.Log("Scene: " + Application.loadedLevelName);
			foreach (var label in UnityEngine.Object.FindObjectsOfType<UILabel>())
				if (label.text != "") Debug.Log("Label " + label.name + ": " + label.text);
		}
		return 0;
	}
}
