/*
 * Checks the on-device file cache used for black-market draw pictures. Start queues a draw list
 * with one draw, bm_2, plus its picture body, and deletes any saved copy. Pass runs one download
 * pass through GachaManager.Inti and waits for downloadFinish. Pictures counts picture requests,
 * which shows when a picture is fetched again and when the saved copy is used.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class J51LocalFileCacheTests
{
	const string List = "{\"luckydraws\":[{\"draw_id\":\"bm_2\",\"cost\":[\"gem\",\"50\"]}]}";

	/// <summary>The start with the black market's draw list, bm_2's picture answered with this body, and no cached copy.</summary>
	static GachaManager Start(GameRun run, string picture)
	{
		run.Start();
		GetSetFiles.Delete("bm_2.png");
		run.server.Reply("sys/luckydraw_list/", List);
		run.server.Reply("static/resource/bm_2.png", picture);
		return GachaManager.singleTon;
	}

	/// <summary>One download pass, as the config refresh runs it.</summary>
	static void Pass(GachaManager gacha)
	{
		gacha.StartCoroutine(gacha.Inti());
		Engine.RunUntil(() => GachaManager.downloadFinish, 50);
		Assert.True(GachaManager.downloadFinish);
	}

	static int Pictures(GameRun run) { return run.server.Requests.Count(r => r.path == "static/resource/bm_2.png"); }

	[Fact]
	public void Job51_LocalFileCache()
	{
		using (var run = new GameRun())
		{
			string picture = "PNG" + new string('x', 1500);
			var gacha = Start(run, picture);
			Pass(gacha);
			// The saved file is 3 + 1500 = 1503 bytes.
			Assert.Equal(1503, GetSetFiles.GetFileSize("bm_2.png"));
			Pass(gacha);
			Assert.Equal(2, run.server.Requests.Count(r => r.path == "sys/luckydraw_list"));
			// The second pass fetches the list again but reuses the saved picture.
			Assert.Equal(1, Pictures(run));

			// Step 1 of bm yields one shop item from the first draw; its texture encodes back to
			// the downloaded body and has mipmap bias -1.
			gacha.IntiPlayerShop(JSON.ParseJSON("{\"bm\":{\"step\":\"1\"}}"));
			var item = Assert.Single(gacha.playerItems);
			Assert.True(item.isValid);
			Assert.Same(gacha.myItems[0], item.myItem);
			Assert.Equal(picture, System.Text.Encoding.UTF8.GetString(((Texture2D)item.myPic).EncodeToPNG()));
			Assert.Equal(-1, item.myPic.mipMapBias);
		}
	}

	[Fact]
	public void TheHelpersReadWriteAndDeleteFilesInTheDataFolder()
	{
		// Each helper is checked in the data folder: GetFiles reads the whole text or one line by
		// index, GetFileSize gives -1 for a missing file, and GetImage gives null.
		Assert.True(GetSetFiles.SetFiles("a.txt", "x\ny"));
		Assert.Equal("x\ny", GetSetFiles.GetFiles("a.txt"));
		Assert.Equal("y", GetSetFiles.GetFiles("a.txt", 1));
		Assert.True(GetSetFiles.Delete("a.txt"));
		Assert.False(GetSetFiles.CheckFile("a.txt"));
		Assert.Equal(-1, GetSetFiles.GetFileSize("a.txt"));
		Assert.Null(GetSetFiles.GetImage("a.txt"));
	}

	[Fact]
	public void ASmallPictureIsFetchedEachPassAndAFailedSaveOrThreeErrorsEndThePass()
	{
		using (var run = new GameRun())
		{
			var gacha = Start(run, new string('x', 500));
			Pass(gacha);
			Pass(gacha);
			// A 500-byte body is fetched again on every pass, and its item is not valid.
			Assert.Equal(2, Pictures(run));
			gacha.IntiPlayerShop(JSON.ParseJSON("{\"bm\":{\"step\":\"1\"}}"));
			Assert.False(gacha.playerItems[0].isValid);

			run.server.Reply("static/resource/bm_2.png", null);
			Pass(gacha);
			// With no body each try fails, and three failures end the pass: 2 + 3 = 5.
			Assert.Equal(5, Pictures(run));

			GetSetFiles.Delete("bm_2.png");
			string blocked = Path.Combine(Application.persistentDataPath, "bm_2.png");
			// A folder with the picture's name makes saving fail.
			Directory.CreateDirectory(blocked);
			try
			{
				run.server.Reply("static/resource/bm_2.png", "PNG");
				run.server.Reply("sys/luckydraw_list/", List.Replace("}]", "},{\"draw_id\":\"bm_3\",\"cost\":[\"gem\",\"50\"]}]"));
				Pass(gacha);
				// The failed save ends the pass after one fetch, so bm_3 is never requested; the
				// next frame shows the storage popup.
				Assert.Equal(6, Pictures(run));
				Assert.Null(run.server.Last("static/resource/bm_3.png"));
				Engine.Frame();
				Assert.Equal("资源保存失败,请确保您的设备有充足的储存空间。", GameRun.PopupText);
			}
			finally { Directory.Delete(blocked); }
		}
	}
}
