/*
 * Checks the developer test scripts in the Test scene. Placed spawns a component inactive, applies
 * settings, then activates it. Logged points Console.Out at a StringWriter while the given frames
 * run, then restores it. The main test changes static screen, input, render and platform state and
 * puts it back in its finally block.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class J53DeveloperTestScriptsTests
{
	static T Placed<T>(Action<T> inspector) where T : Component
	{
		var part = Engine.Spawn<T>(false);
		inspector(part);
		part.gameObject.SetActive(true);
		return part;
	}

	/// <summary>Runs the scene's frames and hands back what it logged.</summary>
	static string Logged(Action scene)
	{
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		// Console output is restored even if the frames throw.
		try { scene(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	[Fact]
	public void Job53_DeveloperTestScripts()
	{
		using (new GameRun())
		{
			// The current size is saved so the resolution can be restored at the end.
			int width = Screen.width, height = Screen.height;
			try
			{
				Application.LoadLevel("Test");
				Engine.Frame();
				// Ten pictures versus twenty; the drag collider starts off in both.
				var grid = Placed<testJS>(part => { part.picShu = 10; part.drgCollider.SetActive(false); });
				var scroll = Placed<testJS>(part => { part.picShu = 20; part.drgCollider.SetActive(false); });
				var color = Engine.Spawn<ColorTest>();
				var splash = Engine.Spawn<SplashTTest>();
				var particles = Engine.Spawn<ParticleTest>();
				var burst = Placed<testUnvisiable>(part => part.gameObject.AddComponent<ParticleSystem>());
				var shot = Placed<CameraShot>(part => { part.gameObject.AddComponent<Camera>().targetTexture = new RenderTexture(10, 10, 0); part.gimmeAShot = true; });
				var editorOnly = Engine.Spawn<ThisIsUsedOnlyForEditor>().gameObject;
				var ratio = Engine.Spawn<ScreenRatioSetup>().gameObject;
				Input.acceleration = new Vector3(0, -1, 0);
				var acc = Engine.Spawn<AccDisplayer>();
				string log = Logged(() =>
				{
					Engine.Spawn<AwakeTest>();
					Engine.Spawn<printTrue>();
					Engine.Spawn<VisibleTest>().SendMessage("OnBecameVisible");
					Engine.Frame();
					Engine.Spawn<ResTest>();
					Engine.Frame();
				});
				Input.acceleration = Vector3.zero;
				// Expected in order: the text one script logs, then Visible, 3, 5, true and false;
				// carriage returns are stripped.
				Assert.Equal("代码被执行了\nVisible\n3\n5\ntrue\nfalse\n", log.Replace("\r", ""));

				var icons = grid.uipanel.transform.Cast<Transform>().Select(icon => (Vector2)icon.localPosition).ToList();
				// Ten icons sit in four columns 80 apart, at x -120, -40, 40 and 120, in rows at y
				// 80, 0 and -80, so the last row holds 2.
				Assert.Equal(new[] { -120f, -40, 40, 120 }.Select(x => new Vector2(x, 80)).Concat(new[] { -120f, -40, 40, 120 }.Select(x => new Vector2(x, 0)))
					.Concat(new[] { new Vector2(-120, -80), new Vector2(-40, -80) }), icons);
				Assert.Equal(new Vector3(0, 180, 0), grid.lablePos.localPosition);
				Assert.Equal(new Vector3(0, -180, 0), grid.buttonPos.localPosition);
				Assert.Equal(new Vector3(346, 550, 1), grid.BJPos.localScale);
				// With 10 pictures the clip range is 320 by 255 and drag stays off; with 20, drag
				// is on and the height is 335.
				Assert.Equal(new Vector4(0, 0, 320, 255), grid.uipanel.clipRange);
				Assert.False(grid.drgCollider.activeSelf);
				Assert.True(scroll.drgCollider.activeSelf);
				Assert.Equal(335, scroll.uipanel.clipRange.w);

				Assert.Equal(new Color(0, 0.5f, 0, 1), color.myColor);
				Assert.Equal("呵呵\t99\t999\t9999\t啊\n呵呵呵呵\t999\t9999\t99999\t啊啊", splash.myMesh.text);
				Assert.Equal(2, particles.ps.particleCount);
				// The burst emits 12 particles and the particle test emits 2.
				Assert.Equal(12, burst.particleSystem.particleCount);
				Assert.Equal("(0.0, -1.0, 0.0)", acc.myText.text);
				// On Android the editor-only and ratio objects destroy themselves, and the screen
				// stays 480 by 640.
				Assert.False(editorOnly);
				Assert.False(ratio);
				Assert.Equal(new[] { 480, 640 }, new[] { Screen.width, Screen.height });

				var before = RenderTexture.active = new RenderTexture(4, 4, 0);
				shot.SendMessage("OnPostRender");
				Assert.Equal(new[] { 10, 10 }, new[] { shot.loadingImg.width, shot.loadingImg.height });
				// Taking the shot yields a 10 by 10 image, restores the active render texture and
				// clears gimmeAShot.
				Assert.Same(before, RenderTexture.active);
				Assert.False(shot.gimmeAShot);

				Application.platform = RuntimePlatform.WindowsPlayer;
				Input.keysHeld.Add(KeyCode.F1);
				Engine.Spawn<ScreenRatioSetup>();
				Engine.Frame();
				// On desktop with F1 held, the ratio setup sets 640 by 1136.
				Assert.Equal(new[] { 640, 1136 }, new[] { Screen.width, Screen.height });
			}
			finally
			{
				// Static input, platform, render target and resolution are put back for later
				// tests.
				Input.keysHeld.Remove(KeyCode.F1);
				Application.platform = RuntimePlatform.Android;
				RenderTexture.active = null;
				Screen.SetResolution(width, height, true);
			}
		}
	}

	[Fact]
	public void TheReaderWritesOneRowPerTableWithItsNumbersAndTexts()
	{
		using (new GameRun())
		{
			Placed<Reader>(part => part.textFile = new[] { new TextAsset("hp<=>120\nname<=>Tiger") { name = "tank1" }, new TextAsset("hp<=>80.5\nname<=>Pz IV") { name = "tank2" } });
			Engine.Frame();
			// The file has a header row of ID then the keys, then one row per asset named after
			// it; every field ends in a tab, and numbers appear as written.
			Assert.Equal("ID\thp\tname\t\ntank1\t120\tTiger\t\ntank2\t80.5\tPz IV\t\n", GetSetFiles.GetFiles("aaaaa.txt"));
		}
	}

	[Fact]
	public void TheShieldWordCheckMatchesNamesOfAWindowsListAndSkipsItsLastEmptyLine()
	{
		using (new GameRun())
		{
			string log = Logged(() =>
			{
				// The name list uses CRLF and ends with a line break, and only Tiger appears in
				// the text.
				Placed<CheckShieldWord>(part => { part.nameList = new TextAsset("Tiger\r\nPanther\r\n"); part.wordLab = new TextAsset("a Tiger tank"); });
				Engine.Frame();
			});
			Assert.Equal("Tiger\n", log.Replace("\r", ""));
		}
	}
}
