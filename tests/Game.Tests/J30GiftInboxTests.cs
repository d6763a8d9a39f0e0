/*
 * Covers the gift inbox. OpenGifts turns gift codes on, sets the new-gift flag, queues a list
 * holding gift 12, loads the Gift level, gives the row asset a long-text icon, and waits for rows
 * with no popup showing. The main test checks that opening clears the new-gift flag and marker,
 * and that claiming gift 12 removes its row and sets the gems. The second test checks that an
 * empty code sends nothing, that an accepted code refetches the list, and that a refused code
 * leaves the list alone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J30GiftInboxTests
{
	/// <summary>
	/// The gift screen as its scene holds it, with gift codes on (config base.inviter_code "1") and the server holding gift
	/// 12 (50 gems): the screen with its row prefab, whose icon gives long text, and the new-gift marker.
	/// </summary>
	static GiftUIManager OpenGifts(GameRun run)
	{
		run.Start();
		// With enableCode "1", the code entry group is shown.
		GiftUIManager.enableCode = "1";
		GiftManager.haveGift = true;
		// The info holds two texts split by {l}; the row's name label shows the part after it.
		run.server.Reply("user/gift/list/", "{\"gifts\":{\"12\":{\"gift\":[\"gem\",\"50\"],\"info\":\"Welcome{l}欢迎\"}}}");
		Application.LoadLevel("Gift");
		Engine.Frame();
		var row = Campaign.Asset<GiftDisplayer>();
		row.myIcon = Engine.Prefab<GenricIcon>();
		row.myIcon.needLongInfo = true;
		row.myIcon.transform.parent = row.transform;
		row.gameObject.SetActive(false);
		var gifts = Engine.Spawn<GiftUIManager>(false);
		gifts.missionPrefab = row;
		gifts.gameObject.SetActive(true);
		Engine.RunUntil(() => gifts.missionRoot.childCount > 0 && !PopupManager.IsDisplaying(), 40);
		return gifts;
	}

	[Fact]
	public void J30_GiftInbox()
	{
		using (var run = new GameRun())
		{
			var gifts = OpenGifts(run);
			var marker = Engine.Spawn<NewGift>();
			Engine.Frame();
			// Opening the list has cleared haveGift, so a new marker spawned afterwards hides its
			// renderer.
			Assert.False(GiftManager.haveGift);
			Assert.False(marker.myRenderer.enabled);
			var row = gifts.missionRoot.GetComponentInChildren<GiftDisplayer>();
			Assert.True(gifts.codeGroup.activeSelf);
			Assert.Equal("12", row.name);
			Assert.Equal("欢迎", row.nameLabel.text);
			Assert.Equal("奖励\n钻石 +50", row.infoLabel2.text);

			run.server.Reply("user/receive/gift/", "{\"gem\":\"150\"}");
			row.SendMessage("GoGet");
			// After the claim reply, the row for gift 12 is removed and the reply's gem value of
			// 150 replaces the gem count.
			Engine.RunUntil(() => gifts.missionRoot.childCount == 0, 40);
			Assert.Equal("12", run.server.Last("user/receive/gift/").form["gift_id"]);
			Assert.Equal(150, PlayerData.singleTon.playerGem);
			Assert.Equal(0, gifts.missionRoot.childCount);
		}
	}

	[Fact]
	public void ACodeIsSentOnlyWhenTypedAndAWrongOneKeepsTheList()
	{
		using (var run = new GameRun())
		{
			var gifts = OpenGifts(run);
			gifts.SendMessage("SendGiftCode");
			// Ten frames with an empty input still produce no convert request.
			Engine.RunUntil(() => false, 10);
			Assert.Null(run.server.Last("user/convert/gift/"));

			gifts.giftInput.text = "ABC";
			gifts.SendMessage("SendGiftCode");
			// An accepted code clears the input and fetches the gift list a second time.
			Engine.RunUntil(() => gifts.giftInput.text == "", 40);
			Assert.Equal(2, run.server.Requests.Count(r => r.path == "user/gift/list"));
			Assert.Equal("ABC", run.server.Last("user/convert/gift/").form["plt_code"]);
			Assert.Equal("", gifts.giftInput.text);

			// PltCodeError gives the invalid-code popup and no third list fetch, so row 12 stays.
			run.server.Reply("user/convert/gift/", "{\"rc\":\"PltCodeError\"}");
			gifts.giftInput.text = "XYZ";
			gifts.SendMessage("SendGiftCode");
			Engine.RunUntil(() => GameRun.PopupText == "礼包码无效。", 40);
			Engine.RunUntil(() => false, 10);
			Assert.Equal("礼包码无效。", GameRun.PopupText);
			Assert.Equal(2, run.server.Requests.Count(r => r.path == "user/gift/list"));
			Assert.Equal("12", gifts.missionRoot.GetComponentInChildren<GiftDisplayer>().name);
		}
	}
}
