/*
 * Toggles every option once through its button and checks the stored preference, the label, and
 * the audio and quality settings. It then switches the language, turns music back on, and reloads
 * GlobalOption from the saved preferences. The button-sound checks show that a press plays the
 * click at most once in a short span. DeleteAllAndQuit clears the preferences and sets the quit
 * flag.
 */
using UnityEngine;
using Xunit;

public class J06OptionsAndSoundTests
{
	[Fact]
	public void Job06_OptionsAndSound()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var audio = AudioManager.singleTon;
			// Slot 4 of myAudio is the click that ButtonSound plays.
			var button = audio.myAudio[4];
			var sound = Engine.Spawn<SoundOption>();
			var music = Engine.Spawn<MusicOption>();
			var graphic = Engine.Spawn<GraphicOption>();
			var pad = Engine.Spawn<PadPosOption>();
			var damage = Engine.Spawn<DamageNumOption>();
			var press = Engine.Spawn<ButtonSound>();
			Assert.Same(audio.musicList[0], audio.musicSource.clip);

			press.SendMessage("OnPress", true);
			// A second press in the same frame is ignored; after five frames a press plays again.
			press.SendMessage("OnPress", true);
			Assert.Single(button.played);
			Engine.RunUntil(() => false, 5);
			press.SendMessage("OnPress", true);
			Assert.Equal(2, button.played.Count);

			foreach (var option in new Component[] { sound, music, graphic, pad, damage }) GameRun.Tap(option);
			Engine.Frame();
			// With sound off, the press adds no play.
			press.SendMessage("OnPress", true);
			Assert.Equal(2, button.played.Count);
			Assert.False(GlobalOption.enableSound);
			Assert.Equal(0, PlayerPrefs.GetInt("enableSound"));
			Assert.Equal("音效 : 关闭", sound.myMesh.text);
			Assert.False(audio.musicSource.isPlaying);
			Assert.Null(audio.musicSource.clip);
			Assert.Equal(0, PlayerPrefs.GetInt("enableMusic"));
			Assert.Equal("音乐 : 关闭", music.myMesh.text);
			Assert.Equal(0, PlayerPrefs.GetInt("graphicLevel"));
			Assert.Equal(0, QualitySettings.antiAliasing);
			Assert.Equal("图形细节 : 低", graphic.myMesh.text);
			Assert.True(GlobalOption.leftPad);
			Assert.Equal("操作杆位置 : 左侧", pad.myMesh.text);
			Assert.Equal("伤害数值 : 关闭", damage.myMesh.text);

			var lang = Engine.Spawn<LangOption>();
			GameRun.Tap(lang);
			Engine.Frame();
			// The language button switches to English and also relabels options that are already
			// open.
			Assert.Equal("English", lang.myMesh.text);
			Assert.Equal("Damage Text : OFF", damage.myMesh.text);
			Assert.Equal("Retry", LocLang.GetLocString("_Retry"));

			GameRun.Tap(music);
			Assert.Same(audio.musicList[0], audio.musicSource.clip);
			Assert.True(audio.musicSource.isPlaying);
			Application.LoadLevel("MainGame");
			Engine.Frame();
			// In "MainGame" the music is one of musicList entries 2 to 5.
			Assert.Contains(System.Array.IndexOf(audio.musicList, audio.musicSource.clip), new[] { 2, 3, 4, 5 });

			Engine.Reset();
			// The static options are set to the opposite of what was saved, so the newly spawned
			// GlobalOption must read them back from PlayerPrefs, including langIndex 1 from the
			// language tap.
			GlobalOption.enableSound = GlobalOption.enableDamageNum = true;
			GlobalOption.leftPad = false;
			GlobalOption.graphicLevel = 1;
			Engine.Spawn<GlobalOption>();
			Assert.False(GlobalOption.enableSound);
			Assert.True(GlobalOption.enableMusic);
			Assert.Equal(0, GlobalOption.graphicLevel);
			Assert.True(GlobalOption.leftPad);
			Assert.False(GlobalOption.enableDamageNum);
			Assert.Equal(1, GlobalOption.langIndex);

			var wipe = Engine.Spawn<DeleteAllAndQuit>();
			Application.quit = false;
			GameRun.Tap(wipe);
			Assert.False(PlayerPrefs.HasKey("enableMusic"));
			Assert.True(Application.quit);
		}
	}
}
