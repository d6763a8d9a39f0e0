/*
 * Checks the popup manager. It covers one-button level notices, a queue that shows popups in call
 * order, and background taps that close some popups only after a delay. It also checks that the
 * callback goes unanswered when the loading popup is cancelled. Label and Button search the
 * displayed popup's children by name. The last test uses the two-item low-energy popup and expects
 * the success popup only after that popup closes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J07PopupsTests
{
	/// <summary>A screen that asked something in a popup and keeps the answer.</summary>
	class Asker : MonoBehaviour
	{
		public string answer;
		void Answer(string text) { answer = text; }
	}

	/// <summary>
	/// First throws when no child has the name, so a missing label fails the test at the lookup.
	/// </summary>
	static UILabel Label(string name) { return PopupManager.singleTon.curDisPlayObj.GetComponentsInChildren<UILabel>().First(l => l.name == name); }

	static ButtonMessageSender Button(string name) { return PopupManager.singleTon.curDisPlayObj.GetComponentsInChildren<ButtonMessageSender>().First(b => b.name == name); }

	[Fact]
	public void Job07_Popups()
	{
		using (var run = new GameRun())
		{
			run.Start();
			Application.LoadLevel("Menu");
			Engine.Frame();
			PlayerData.singleTon.playerLevel = 5;
			var shop = Engine.Spawn<NGUITapAndGoToAnotherScene>();
			shop.targetScene = "Shop";
			// A level-5 player against a requirement of 10 gets the level notice and stays on
			// "Menu".
			shop.levelRequire = 10;
			GameRun.Tap(shop);
			Engine.RunUntil(() => false, 20);

			Assert.Equal("Menu", Application.loadedLevelName);
			Assert.Single(Object.FindObjectsOfType<PopupOneButton>());
			Assert.Equal("", Label("titleLabel").text);
			Assert.Equal("需要等级10", GameRun.PopupText);
			Assert.Equal("确定", Label("but1Label").text);
			GameRun.Tap(Button("but1"));
			Engine.Frame();
			Assert.Empty(Object.FindObjectsOfType<PopupOneButton>());
			Assert.False(PopupManager.IsDisplaying());
		}
	}

	[Fact]
	public void QueuedPopupsShowInCallOrderAndStrayTapsCloseNothing()
	{
		using (var run = new GameRun())
		{
			run.Start();
			PlayerData.singleTon.playerLevel = 5;
			PlayerData.singleTon.playerGem = 0;
			var asker = new GameObject("asker").AddComponent<Asker>();
			// Three popups queue: the level notice, the gem shortage from spending 100 gems with
			// none, and the loading popup.
			PlayerData.singleTon.CheckLevelUnlock(10);
			Assert.False(PlayerData.singleTon.AddOrConsumeGem(-100));
			PopupManager.SetCallBack(asker.gameObject, "Answer");
			PopupManager.CallAsshole(string.Empty);
			// A background tap right after opening closes nothing; after 12 frames the same tap
			// closes the level notice.
			PopupManager.singleTon.BgTap();
			Assert.Equal("需要等级10", GameRun.PopupText);
			Engine.RunUntil(() => false, 12);
			PopupManager.singleTon.BgTap();

			Assert.Equal("钻石不足", Label("titleLabel").text);
			Assert.Equal("您的钻石不足。\n是否前往购买？", GameRun.PopupText);
			Assert.Equal("是", Label("but1Label").text);
			var no = Button("but2");
			GameRun.Tap(no);
			// Tapping "no" twice closes only the gem popup, and the purchase screen does not open.
			GameRun.Tap(no);
			Engine.Frame();
			Assert.False(IapManager.singleTon.myRoot.activeSelf);

			Assert.Equal("载入中", GameRun.PopupText);
			Engine.RunUntil(() => false, 12);
			// The loading popup ignores background taps. Only CancelAsshole, which returns true
			// here, closes it, and the asker's callback is never called.
			PopupManager.singleTon.BgTap();
			Assert.Equal("载入中", GameRun.PopupText);
			Assert.True(PopupManager.CancelAsshole());
			Engine.Frame();
			Assert.Null(asker.answer);
			Assert.Empty(PopupManager.singleTon.displayingTypeList);
			Assert.False(PopupManager.IsDisplaying());
		}
	}

	[Fact]
	public void AnItemUsedFromTheTwoItemPopupReportsSuccessAfterThePopupCloses()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var items = ItemManager.singleTon;
			items.SetItemsCount(JSON.ParseJSON("{\"SP1\":\"1\",\"SP2\":\"0\"}"), true);
			// The reply sets SP1 to 0, spending the single item given above.
			run.server.Reply("storage/use/", "{\"props\":{\"SP1\":\"0\"}}");
			PlayerData.singleTon.PopLowEnergy();
			PopupManager.singleTon.curDisPlayObj.SendMessage("ItemButton1");
			Engine.RunUntil(() => GameRun.PopupText == "使用成功。", 20);
			Assert.Equal("SP1", run.server.Last("storage/use/").form["prop_id"]);
			Assert.Equal("使用成功。", GameRun.PopupText);
		}
	}
}
