/*
 * Checks how text is localized: built-in strings, an extension file fetched from the server at
 * start, and label components that localize themselves. Screen builds each component on an
 * inactive object so its fields are set before it wakes. The extension file has tab-separated key,
 * English and Chinese columns. The game runs in Chinese here, so a line without a Chinese column
 * gives an empty label. Text containing "{l}" holds English, then Chinese.
 */
using System;
using UnityEngine;
using Xunit;

public class J05LocalizationTests
{
	/// <summary>A screen object whose language component the scene has set up before it wakes.</summary>
	static T Screen<T>(Action<T> set) where T : MonoBehaviour
	{
		var go = new GameObject(typeof(T).Name);
		// The object stays inactive until set has run, so the component's wake-up already sees
		// myText and the other fields.
		go.SetActive(false);
		go.AddComponent<UILabel>();
		var lang = go.AddComponent<T>();
		set(lang);
		go.SetActive(true);
		return lang;
	}

	[Fact]
	public void Job05_Localization()
	{
		using (var run = new GameRun())
		{
			run.server.Reply("static/cli/ZCExtLang.txt", "StartGame_ServerList\tServer list\t全部服务器\r\nChat_Title\tChat\r\n");
			run.Start();
			Assert.Equal("最近登录", LocLang.GetLocString("StartGame_ServerRecent"));
			Assert.Equal("全部服务器", LocLang.GetLocString("StartGame_ServerList"));
			Assert.Equal("----全部服务器----", ServerSelectManager.singleTon.serverSelectLabel1.text);
			Assert.Equal("您的钻石不足。\n是否前往购买？", LocLang.GetLocString("Iap_GemLowInfo"));

			var keyed = Screen<NGUILang>(l => { l.newType = true; l.myText = "_Retry"; });
			var missing = Screen<NGUILang>(l => { l.newType = true; l.myText = "NoSuchKey"; });
			var english = Screen<NGUILang>(l => { l.newType = true; l.myText = "Chat_Title"; });
			var split = Screen<NGUILang>(l => { l.myText = "Loading{l}载入中"; l.alwaysRefleshing = true; });
			var mesh = Screen<TextMeshLang>(l => { l.myTextMesh = l.gameObject.AddComponent<TextMesh>(); l.myText = "Loading{l}载入中"; });
			var font = Screen<DynamicFontLang>(l => { l.myTextMesh = l.gameObject.AddComponent<TextMesh>(); l.myText = "Loading{l}载入中"; });
			Engine.Frame();
			// TextMeshLang fills its mesh only on the second frame, while the other components
			// have already applied their text on the first.
			Assert.Equal("", mesh.myTextMesh.text);

			Assert.Equal("重试", keyed.GetComponent<UILabel>().text);
			Assert.Equal("", missing.GetComponent<UILabel>().text);
			Assert.Equal("", english.GetComponent<UILabel>().text);
			Assert.Equal("载入中", split.myTextMesh.text);
			Assert.Equal("载入中", font.GetComponent<TextMesh>().text);
			// One-shot components remove themselves after applying the text; alwaysRefleshing
			// keeps the component in place.
			Assert.False(keyed.GetComponent<NGUILang>());
			Assert.True(split.GetComponent<NGUILang>());
			Engine.Frame();
			Assert.Equal("载入中", mesh.myTextMesh.text);
			Assert.False(mesh.GetComponent<TextMeshLang>());
			Assert.False(font.GetComponent<DynamicFontLang>());
		}
	}
}
