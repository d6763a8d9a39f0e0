/*
 * Checks that a tween set to call Hide on a HideCamera leaves the camera active after forward play
 * but deactivates it when reverse play ends.
 */
using UnityEngine;
using Xunit;

public class TweenFinishTests
{
	[Fact]
	public void AClosingTweenHidesItsCameraWhenItEndsAndAnOpeningOneLeavesIt()
	{
		Engine.Reset();
		var hider = Engine.Spawn<HideCamera>();
		var tween = Engine.Spawn<UITweener>();
		tween.duration = 0.5f;
		tween.eventReceiver = hider.gameObject;
		tween.callWhenFinished = "Hide";

		tween.Play(true);
		Engine.RunUntil(() => !tween.enabled, 40);
		Assert.True(hider.cameraNeedHide.gameObject.activeSelf);

		tween.Play(false);
		Engine.Frame();
		// The camera is still active one frame into reverse play, so hiding waits for the tween to
		// finish.
		Assert.True(hider.cameraNeedHide.gameObject.activeSelf);
		Engine.RunUntil(() => !tween.enabled, 40);
		Assert.False(hider.cameraNeedHide.gameObject.activeSelf);
	}
}
