/*
 * Covers the support chat, the help pages and the links that open web views. Menu starts a GameRun
 * logged in as u1 at a chosen level and loads the Menu scene. Under places a closed panel
 * component beneath a status-bar group, so the status bar's open button is what shows it. The
 * web-view tests read the recorded AndroidJavaObject calls, which start with the WebView class
 * prefix. The desktop test switches the platform so links go to Application.openedURLs instead.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J49HelpServiceNewsTests
{
	const string WebView = "com.xl.webview.MainActivity.";

	/// <summary>The "Menu" screen after a login as "u1" (token "t1"), level 5.</summary>
	static void Menu(GameRun run, int level = 5)
	{
		run.Start();
		PlayerData.singleTon.playerId = "u1";
		PlayerData.singleTon.playerToken = "t1";
		PlayerData.singleTon.playerLevel = level;
		Application.LoadLevel("Menu");
		Engine.Frame();
	}

	/// <summary>A screen part of the status bar: T under the group the status bar opens, closed.</summary>
	static T Under<T>(GameObject group) where T : Component
	{
		// The group is closed first, so the part stays inactive in the hierarchy until the open
		// button activates the group.
		group.SetActive(false);
		var part = Engine.Spawn<T>(false);
		part.transform.parent = group.transform;
		part.gameObject.SetActive(true);
		return part;
	}

	[Fact]
	public void Job49_HelpServiceNews()
	{
		using (var run = new GameRun())
		{
			Menu(run);
			// Three feedback rows, the middle one with a malformed date.
			run.server.Reply("feedback/show/", "{\"feedback\":[[\"2015-03-07-14-05-09\",\"GM\",\"Hi\"],[\"bad\",\"x\",\"y\"],[\"2015-03-08-09-00-00\",\"Ace\",\"Thanks\"]]}");
			var support = Under<OlHelpManager>(StaticUIManager.singleTon.olServiceGo);
			GameRun.Tap(Engine.Spawn<OpenOlService>());
			Engine.RunUntil(() => false, 3);
			// The malformed row is left out, and dates are rewritten as a two-digit year plus
			// clock time. GM is shown in cyan and Ace in yellow, and each entry ends with a blank
			// line.
			Assert.Equal("[00ffff]GM[-]  [888888]15-03-07 14:05:09[-]\nHi\n\n[ffff00]Ace[-]  [888888]15-03-08 09:00:00[-]\nThanks\n\n", support.displayLabel.text);

			// Sending with an empty input posts nothing.
			support.SendMessage("Send");
			Engine.RunUntil(() => false, 3);
			Assert.Null(run.server.Last("feedback/submit/"));
			support.myInput.text = "lost item";
			support.SendMessage("Send");
			Engine.RunUntil(() => false, 5);
			Assert.Equal("lost item", run.server.Last("feedback/submit/").form["feedback"]);
			// A successful send fetches the feedback again, so feedback/show is requested twice,
			// and the input is cleared.
			Assert.Equal(2, run.server.Requests.Count(r => r.path == "feedback/show"));
			Assert.Equal("", support.myInput.text);
		}
	}

	[Fact]
	public void AHelpTopicLaysOutItsTextAndPictureRows()
	{
		using (var run = new GameRun())
		{
			Menu(run);
			var help = Under<HelpManager>(StaticUIManager.singleTon.helpGo);
			// Templates for text and picture rows are kept inactive under the table; the picture
			// template has x scale 400.
			help.textPrefab = new GameObject("text").transform;
			new GameObject("label", typeof(UILabel)).transform.parent = help.textPrefab;
			help.picPrefab = new GameObject("pic").AddComponent<UITexture>();
			help.picPrefab.transform.localScale = new Vector3(400, 1, 1);
			foreach (var template in new[] { help.textPrefab, help.picPrefab.transform }) { template.parent = help.myTable.transform; template.gameObject.SetActive(false); }
			help.defaultClass = Engine.Spawn<HelpClass>();
			// One text item with a bracketed word and one picture item with a y scale factor of
			// 0.5.
			help.defaultClass.myItems = new[] { new HelpItem { myString = "Tap 【Build】" }, new HelpItem { myPic = new Texture2D(1, 1), myPicYScale = 0.5f } };
			GameRun.Tap(Engine.Spawn<OpenHelp>());
			Engine.RunUntil(() => false, 3);
			var rows = help.myTable.transform.Cast<Transform>().Where(row => row.gameObject.activeSelf).ToList();
			// Visible rows are named by their three-digit index.
			Assert.Equal(new[] { "000", "001" }, rows.Select(row => row.name));
			// The bracketed word is wrapped in yellow color tags.
			Assert.Equal("Tap [ffff00]【Build】[-]", rows[0].GetComponentInChildren<UILabel>().text);
			// The picture row's height is 400 × 0.5 = 200.
			Assert.Equal(200, rows[1].localScale.y);
		}
	}

	[Fact]
	public void OnAPhoneALinkOpensTheWebViewThatClosesOnceAndTheNewsWaitsForLevelFive()
	{
		using (var run = new GameRun())
		{
			// Level 4 is below the level the news needs.
			Menu(run, 4);
			AndroidJavaObject.calls.Clear();
			NewsDisplayer.displayed = false;
			Engine.Spawn<NewsDisplayer>();
			Engine.RunUntil(() => false, 3);
			Assert.Null(Object.FindObjectOfType<PopupWebview>());
			// The news popup is not shown, but displayed is still set.
			Assert.True(NewsDisplayer.displayed);

			var vip = Engine.Spawn<NGUITapAndOpenAWebview>();
			// {token} is replaced with the session token, and needServerad puts serviceAd in front
			// of the address.
			vip.address = "user/vip_right/?t={token}";
			vip.needServerad = true;
			GameRun.Tap(vip);
			Engine.RunUntil(() => false, 3);
			var view = PopupManager.singleTon.curDisPlayObj;
			Assert.NotNull(view.GetComponent<PopupWebviewDeluxe>());
			Assert.StartsWith(WebView + "WebViewShow(" + GlobalOption.serviceAd + "user/vip_right/?t=t1, ", AndroidJavaObject.calls.Last());
			view.SendMessage("OnClosed");
			// OnClosed sent twice must still close the web view only once.
			view.SendMessage("OnClosed");
			Engine.Frame();
			Assert.Single(AndroidJavaObject.calls, call => call == WebView + "WebViewClose()");
			Assert.False(PopupManager.singleTon.curDisPlayObj);

			var news = Engine.Spawn<NGUITapAndOpenAWebviewNews>();
			GameRun.Tap(news);
			Engine.RunUntil(() => false, 3);
			// The news link opens the plain popup with the noticeAd address and its close label.
			Assert.Equal("关闭", PopupManager.singleTon.curDisPlayObj.GetComponent<PopupWebview>().but1Label.text);
			Assert.StartsWith(WebView + "WebViewShow(" + GlobalOption.noticeAd + ", ", AndroidJavaObject.calls.Last());
		}
	}

	[Fact]
	public void OnTheDesktopALinkGoesToTheBrowser()
	{
		using (var run = new GameRun())
		{
			Menu(run);
			// Switches to the desktop platform; the finally block restores Android for the code
			// that follows.
			Application.platform = RuntimePlatform.WindowsPlayer;
			try
			{
				Application.openedURLs.Clear();
				var link = Engine.Spawn<NGUITapAndOpenAWebview>();
				link.address = "http://help.example/?t={token}&v={version}";
				GameRun.Tap(link);
				Engine.Frame();
				// {token} and {version} are filled from the session and
				// GlobalOption.playerVersion, and the link opens once in the browser with no
				// popup.
				Assert.Equal("http://help.example/?t=t1&v=" + GlobalOption.playerVersion, Assert.Single(Application.openedURLs));
				Assert.Null(Object.FindObjectOfType<PopupWebview>());
			}
			finally { Application.platform = RuntimePlatform.Android; }
		}
	}
}
