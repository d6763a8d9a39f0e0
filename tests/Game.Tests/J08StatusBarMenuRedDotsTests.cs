/*
 * Logs in a level-5 player and checks the status bar, money popups, menu red dots and level-gated
 * buttons. The Player fragment goes to run.LogIn, and the activity reply gives the event button
 * something to react to. Popups skips the prefab instance, so only spawned money popups are
 * counted.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class J08StatusBarMenuRedDotsTests
{
	/// <summary>
	/// has_frd_apply is what lights the "friend" warning below.
	/// </summary>
	const string Player = "\"level\":\"5\",\"exp\":\"30\",\"upexp\":\"120\",\"sp\":\"40\",\"maxsp\":\"100\",\"money\":\"1500\",\"gem\":\"12\",\"pow\":\"800\",\"has_frd_apply\":\"true\"";

	[Fact]
	public void Job08_StatusBarMenuRedDots()
	{
		using (var run = new GameRun())
		{
			run.server.Reply("sys/activity/stat/", "{\"actv\":\"boss\",\"time\":[\"0\",\"3600\"]}");
			run.LogIn(Player);
			var bar = StaticUIManager.singleTon;
			Assert.Empty(Popups());
			Engine.RunUntil(() => false, 60);
			Assert.True(bar.myContainer.activeSelf);
			// The level is shown padded to two digits.
			Assert.Equal("Lv 05", bar.playerLevel.text);
			Assert.Equal("30/120", bar.xpStat.text);
			// The bar fills by exp over upexp: 30 / 120 = 0.25.
			Assert.Equal(0.25f, bar.playerLevelBar.fillAmount);
			Assert.Equal("40/100", bar.fuelStat.text);
			Assert.Equal("1500", bar.moneyLabel.text);
			Assert.Equal("战斗力 800", bar.playerBattleRankLabel.text);
			Assert.Empty(bar.stringNeedPopup);

			run.server.Reply("user/refresh/", "{\"money\":\"1600\"}");
			var net = NetDatatransformer.singleTon;
			// A refresh that raises money from 1500 to 1600 spawns a single "+100" popup with the
			// localized money label.
			net.StartCoroutine(net.SendData("user/refresh/", new WWWForm(), new NetDataHash(), false));
			Engine.RunUntil(() => Popups().Any(), 5);
			Assert.Equal(LocLang.GetLocString("_Money") + " +100", Assert.Single(Popups()).myLabel.text);

			var indicator = Engine.Spawn<WarningIndicator>();
			indicator.myWarningIndex = new[] { "friend" };
			// The lighter is spawned inactive so that "Menu" is already in myScenes when it
			// enables.
			var lighter = Engine.Spawn<MenuButtonLighter>(false);
			lighter.myScenes.Add("Menu");
			lighter.gameObject.SetActive(true);
			var more = Engine.Spawn<MoreButton>();
			GameRun.Tap(more);
			Engine.RunUntil(() => false, 10);
			Assert.True(indicator.myWarningTexture.enabled);
			Assert.True(lighter.myLight.activeSelf);
			Assert.True(more.moreGroup.activeSelf);
			Assert.Equal(1, more.moreGroupPanel.alpha);

			var eventButton = Engine.Spawn<EventButton>();
			eventButton.gameObject.AddComponent<BoxCollider>();
			Engine.Frame();
			// At level 5 the event button's background is off; setting level 10 turns it on by the
			// next frame.
			Assert.False(eventButton.myBg.enabled);
			// With full fuel, the refill button shows the fuel-full popup instead of refilling.
			PlayerData.singleTon.playerEnergy = 100;
			GameRun.Tap(Engine.Spawn<StaticUIRefillButton>());
			Assert.Equal("燃油已满。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("OK");

			PlayerData.singleTon.playerLevel = 10;
			Engine.Frame();
			Assert.True(eventButton.myBg.enabled);
			GameRun.Tap(eventButton);
			Engine.RunUntil(() => Application.loadedLevelName != "Menu", 100);
			Assert.Equal("PveEventLevelSelect", Application.loadedLevelName);
			// The bar hides within 40 frames of leaving "Menu".
			Engine.RunUntil(() => !bar.myContainer.activeSelf, 40);
			Assert.False(bar.myContainer.activeSelf);
		}
	}

	[Fact]
	public void ALevelLockedButtonLoadsNothingUntilTheLevelIsMet()
	{
		using (var run = new GameRun())
		{
			run.LogIn(Player);
			var button = Engine.Spawn<NGUITapAndGoToAnotherScene>();
			button.levelRequire = 10;
			button.targetScene = "PartManagement";
			button.keyCode = "Factory_Sell";
			GameRun.Tap(button);
			Engine.RunUntil(() => false, 20);
			// Below level 10 the button shows the level notice and loads nothing. At level 10 it
			// loads its scene and keeps keyCode in the static sceneKeyCode.
			Assert.Equal("需要等级10", GameRun.PopupText);
			Assert.Equal("Menu", Application.loadedLevelName);

			PopupManager.singleTon.ButtonTap("OK");
			PlayerData.singleTon.playerLevel = 10;
			GameRun.Tap(button);
			Engine.RunUntil(() => Application.loadedLevelName != "Menu", 100);
			Assert.Equal("PartManagement", Application.loadedLevelName);
			Assert.Equal("Factory_Sell", NGUITapAndGoToAnotherScene.sceneKeyCode);
		}
	}

	static PopupMoneyText[] Popups()
	{
		// Cast is needed because the non-generic FindObjectsOfType returns plain Objects.
		return Object.FindObjectsOfType(typeof(PopupMoneyText)).Cast<PopupMoneyText>().Where(p => p != StaticUIManager.singleTon.popupPrefab).ToArray();
	}
}
