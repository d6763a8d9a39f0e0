/*
 * Runs the small visual components together in the Menu scene and checks each after some frames.
 * Placed spawns a component inactive, lets the test set fields, then activates it, so the settings
 * are in place when it wakes. Expected values come from Time.timeSinceLevelLoad or from the
 * faction and screen settings set beforehand.
 */
using UnityEngine;
using Xunit;

public class J52VisualHelpersTests
{
	static T Placed<T>(System.Action<T> inspector) where T : Component
	{
		var part = Engine.Spawn<T>(false);
		inspector(part);
		part.gameObject.SetActive(true);
		return part;
	}

	[Fact]
	public void Job52_VisualHelpers()
	{
		using (var run = new GameRun())
		{
			run.Start();
			Application.LoadLevel("Menu");
			Engine.Frame();
			// Faction 1 picks Side1, and the 0.5 screen factor moves the adjusted part from y 10
			// to 110 before it removes itself.
			GlobalOption.playerFaction = 1;
			StaticUIManager.uiAdjustForLongerScreen = 0.5f;
			var zoom = Placed<IconZoom>(part => part.transform.localScale = new Vector3(2, 2, 2));
			var flasher = Engine.Spawn<WidgetFlasher>();
			var label = Engine.Spawn<LabelColorFlash>();
			var side = Placed<NGUIChangeSpriteWithFunction>(part => part.spriteNames = new[] { "Side0", "Side1" });
			var fly = Placed<BottonFlyIn>(part => part.transform.localPosition = new Vector3(0, 50, 0));
			var spark = Engine.Spawn<SparkMover>();
			var longer = Placed<UIAdjustForLongerScreen>(part => part.transform.localPosition = new Vector3(0, 10, 0)).transform;
			var button = Engine.Spawn<ChangeACustomButtonColor>();
			var acc = Placed<AccManager>(part => part.activeScene.Add("Menu"));
			var texture = Placed<TextureMove>(part => part.myMaxMoveX = 100);
			// AccManager is told that the Menu level loaded, and Menu is in its activeScene list.
			acc.SendMessage("OnLevelWasLoaded", Application.loadedLevel);
			Engine.Frame();
			Assert.Equal("Side1", side.mySprite.spriteName);
			Assert.True(spark.myEmitter.emit);
			Assert.Equal(110, longer.localPosition.y);
			Assert.Null(longer.GetComponent<UIAdjustForLongerScreen>());

			label.SendMessage("StartFlash");
			// PlayAnim 2 first puts the part 400 below its place at 50, then it flies back to 50.
			fly.SendMessage("PlayAnim", 2);
			button.SendMessage("OnPress", true);
			Input.keysHeld.Add(KeyCode.RightArrow);
			Engine.Frame();
			Assert.Equal(Color.red, label.myLabel.color);
			Assert.Equal(-350, fly.transform.localPosition.y);
			Assert.Equal(Color.white, button.changeMatRenderer.material.color);
			fly.SendMessage("PlayAnim", 2);
			Engine.RunUntil(() => false, 12);
			float t = Time.timeSinceLevelLoad;
			// Zoom scale is 2 × (1 + 0.1 sin 6t) and flasher alpha is 0.2 + 0.8 PingPong(2t, 1),
			// both at the current level time t.
			Assert.Equal(2 * (1 + 0.1f * Mathf.Sin(t * 6)), zoom.transform.localScale.x, 4);
			Assert.Equal(0.2f + 0.8f * Mathf.PingPong(t * 2, 1), flasher.padMat.color.a, 4);
			Assert.Equal(Color.white, label.myLabel.color);
			Assert.Equal(50, fly.transform.localPosition.y, 3);
			// While the right arrow is held the texture moves to between 50 and its maximum of
			// 100; once released it comes back near 0.
			Assert.InRange(texture.transform.position.x, 50, 100);

			Input.keysHeld.Remove(KeyCode.RightArrow);
			button.SendMessage("OnPress", false);
			Engine.RunUntil(() => false, 120);
			Assert.InRange(texture.transform.position.x, 0, 1);
			// Once released, the button turns half grey, and the spark has destroyed itself.
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), button.changeMatRenderer.material.color);
			Assert.False(spark);

			GlobalOption.playerFaction = 2;
			side.gameObject.SetActive(false);
			side.gameObject.SetActive(true);
			// A faction change followed by a re-enable keeps Side1.
			Assert.Equal("Side1", side.mySprite.spriteName);
		}
	}

	[Fact]
	public void AZoomEasesTheCameraInAndFadesTheWidgetsAndOnlyAClosingTweenHidesTheCameraAndGroup()
	{
		using (var run = new GameRun())
		{
			run.Start();
			// The camera starts at (4, 2) with size 10.
			var move = Placed<MoveCamera>(part => { part.myTF.position = new Vector3(4, 2, 0); part.myCamera.orthographicSize = 10; });
			var fade = Placed<DisableWidgetWhileZooming>(part => part.myWidget = new UIWidget[] { new GameObject().AddComponent<UISprite>() });
			GameRun.Tap(move);
			Engine.RunUntil(() => false, 4);
			// Four frames in, the widget is partly faded; after 200 frames it is gone, the size
			// has eased to 3 and the camera sits at (4, 2).
			Assert.InRange(fade.myWidget[0].color.a, 0.01f, 0.99f);
			Engine.RunUntil(() => false, 200);
			Assert.Equal(0, fade.myWidget[0].color.a);
			Assert.Equal(3, move.myCamera.orthographicSize, 2);
			Assert.Equal(4, move.myCamera.transform.position.x, 3);
			Assert.Equal(2, move.myCamera.transform.position.y, 3);

			var group = Engine.Spawn<HideCamera>();
			group.gameObject.AddComponent<NGUIHideThisGroup>();
			var tween = Engine.Spawn<TweenScale>();
			tween.eventReceiver = group.gameObject;
			tween.callWhenFinished = "Hide";
			tween.duration = 0.2f;
			// Forward play that finishes with Hide keeps the group and camera shown; only reverse
			// play hides both.
			tween.Play(true);
			Engine.RunUntil(() => false, 6);
			Assert.True(group.gameObject.activeSelf && group.cameraNeedHide.gameObject.activeSelf);
			tween.Play(false);
			Engine.RunUntil(() => false, 6);
			Assert.False(group.gameObject.activeSelf || group.cameraNeedHide.gameObject.activeSelf);
		}
	}
}
