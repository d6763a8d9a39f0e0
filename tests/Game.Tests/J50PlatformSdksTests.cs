/*
 * Follows the sign-in SDK through the Android bridge by checking the recorded AndroidJavaObject
 * calls. Answer plays the SDK's side by sending a message to the UCGameEventListener object. The
 * first test walks through init, login, the server check, the user center, the float button, exit
 * and logout. The second covers failed checks, a refused login and the desktop path.
 */
using UnityEngine;
using Xunit;

public class J50PlatformSdksTests
{
	const string Sdk = "com.xl.ucgame.MainActivity.";

	/// <summary>The sign-in SDK's answer: a message to the callback object the code registered.</summary>
	static void Answer(string method, string arg = null) { GameObject.Find("UCGameEventListener").SendMessage(method, arg); }

	[Fact]
	public void Job50_PlatformSdks()
	{
		using (var run = new GameRun())
		{
			AndroidJavaObject.calls.Clear();
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			GlobalOption.playerUdid = null;
			UCGameEventListener.dashabiButtonDisplaying = true;
			run.Start();
			// Start initialises the SDK, registers the callback object and hides the float button.
			Assert.Contains(Sdk + "UCInit(0, 0, 0, True, 4, True, True, False)", AndroidJavaObject.calls);
			Assert.Contains(Sdk + "UCSetCallback(UCGameEventListener)", AndroidJavaObject.calls);
			Assert.Contains(Sdk + "UCShowFloatButton(False)", AndroidJavaObject.calls);

			GameRun.Tap(Engine.Spawn<GameStartButton>());
			Assert.Equal(Sdk + "UCLogin()", AndroidJavaObject.calls[AndroidJavaObject.calls.Count - 1]);
			// The server check answers code 1 with account 778, which becomes the udid UC_778; the
			// SDK's sid is sent as tokenKey.
			run.server.Reply("platform/uc/login_check/", "{\"state\":{\"code\":\"1\"},\"data\":{\"accountId\":\"778\"}}");
			Answer("LoginSucceeded", "sid-1");
			Engine.RunUntil(() => GlobalOption.playerUdid != null, 20);
			Assert.Equal("sid-1", run.server.Last("platform/uc/login_check/").form["tokenKey"]);
			Assert.Equal("UC_778", GlobalOption.playerUdid);

			GameRun.Tap(Engine.Spawn<IdButton>());
			Assert.Equal(Sdk + "UCEnterUserCenter()", AndroidJavaObject.calls[AndroidJavaObject.calls.Count - 1]);
			Application.LoadLevel("Menu");
			Engine.Frame();
			Engine.RunUntil(() => !ApplicationLoader.loading, 40);
			// Once the Menu scene finishes loading, the float button is shown.
			Assert.Equal(Sdk + "UCShowFloatButton(True)", AndroidJavaObject.calls[AndroidJavaObject.calls.Count - 1]);
			Input.keysDown.Add(KeyCode.Escape);
			Engine.Frame();
			// Escape asks the SDK to exit; LogOutSucceeded returns to Start, and ExitResult 0
			// quits.
			Assert.Equal(Sdk + "UCExit()", AndroidJavaObject.calls[AndroidJavaObject.calls.Count - 1]);
			Answer("LogOutSucceeded");
			Engine.RunUntil(() => Application.loadedLevelName == "Start", 100);
			Assert.Equal("Start", Application.loadedLevelName);
			Application.quit = false;
			Answer("ExitResult", "0");
			Assert.True(Application.quit);
		}
	}

	[Fact]
	public void AFailedOrRefusedSignInGivesNoIdAndADesktopCallsNoSdk()
	{
		using (var run = new GameRun())
		{
			GlobalOption.playerUdid = null;
			run.Start();
			GlobalOption.udidFail = false;
			// A check answering code 0 sets udidFail and gives no id.
			run.server.Reply("platform/uc/login_check/", "{\"state\":{\"code\":\"0\"}}");
			Answer("LoginSucceeded", "sid-2");
			Engine.RunUntil(() => GlobalOption.udidFail, 20);
			Assert.True(GlobalOption.udidFail);
			GlobalOption.udidFail = false;
			// A refused login sets udidFail at once, with no frames run.
			Answer("LoginFailed");
			Assert.True(GlobalOption.udidFail);
			Assert.Null(GlobalOption.playerUdid);

			AndroidJavaObject.calls.Clear();
			// On desktop, tapping start makes no SDK call; the finally block restores Android.
			Application.platform = RuntimePlatform.WindowsPlayer;
			try { GameRun.Tap(Engine.Spawn<GameStartButton>()); }
			finally { Application.platform = RuntimePlatform.Android; }
			Assert.Empty(AndroidJavaObject.calls);
		}
	}
}
