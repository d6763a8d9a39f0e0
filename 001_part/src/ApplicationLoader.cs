/*
 * Fades a full-screen texture in before a scene change and out after the new scene loads, using
 * one instance kept across scenes. The LoadLevel overloads and BeginLoadingAnim show the texture,
 * set isProgressing and the UICamera flag, and wait on StartLoading. OnLevelWasLoaded and
 * FinishLoadingAnim run StartLoadingOver and then clear those again. Both fades share startTime
 * and foo. The static loading flag stays true from the start of a fade-in until a fade-out
 * completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class ApplicationLoader : MonoBehaviour
{
	[NonSerialized]
	public static ApplicationLoader singleTon;
	[NonSerialized]
	public static bool loading;
	public bool isProgressing;
	public GUITexture myTexture;
	public Texture2D loadingImg;
	public Texture2D blackImg;
	public float animSpeed = 3;
	private double startTime;
	private float foo;
	[NonSerialized]
	public static string CSIpHigh = "Commander, your battle units' total Industry Points is beyond your war factory capacity, please edit your units.{l}指挥官,您的单位领导力总和超过了当前等级限制,请访问重工厂进行编辑。";
	[NonSerialized]
	public static string CSPartTooMuch = "Commander, your have too much parts to keep them safe in the armory, please sell or disassembly some.{l}指挥官,您的未装配军备超过了军械库可容纳上限，请访问军械库卖掉或拆解掉一些军备。";
	/// <summary>
	/// Keeps the first instance across scene loads. A copy that wakes in a later scene destroys its
	/// own GameObject, so singleTon keeps pointing at the first one.
	/// </summary>
	public virtual void Awake()
	{
		if (!(singleTon!=null))
		{
			singleTon = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else if (singleTon!=this) 
		{
			Destroy(this.gameObject);
		}
	}
	/// <summary>
	/// Unity calls this after each scene load. The fade-out is started by name so that the by-name
	/// StopCoroutine calls here and in StartLoading can stop it. The flags are cleared only once
	/// the fade finishes.
	/// </summary>
	public virtual IEnumerator OnLevelWasLoaded(int loadedLevel)
	{
		this.StopCoroutine("StartLoadingOver");
		yield return StartCoroutine("StartLoadingOver");
		isProgressing = false;
		UICamera.noFuckingControl = false;
		this.myTexture.enabled = false;
	}
	public virtual IEnumerator StartLoading()
	{
		loading = true;
		this.StopCoroutine("StartLoadingOver");
		startTime = Time.realtimeSinceStartup;
		for (;;)
		{
			yield return null;
			// Elapsed real seconds times animSpeed, so the fade still runs when timeScale is 0.
			// With animSpeed 3, foo is 0.3 after 0.1 s and reaches 1 after about 0.33 s. Lerp
			// clamps, so the last frame gives exactly 1.
			foo = (float)(Time.realtimeSinceStartup - startTime);
			foo *= animSpeed;
			float alpha = Mathf.Lerp(0, 1, foo);
			Color color = myTexture.color;
			color.a = alpha;
			myTexture.color = color;
			if (!(foo < 1))
			{
				break;
			}
		}
	}
	public virtual IEnumerator StartLoadingOver()
	{
		// Waits one frame before taking startTime, so that frame's time is not counted in the
		// fade.
		yield return null;
		startTime = Time.realtimeSinceStartup;
		for (;;)
		{
			yield return null;
			foo = (float)(Time.realtimeSinceStartup - startTime);
			foo *= animSpeed;
			float alpha = Mathf.Lerp(1, 0, foo);
			Color color = myTexture.color;
			color.a = alpha;
			myTexture.color = color;
			if (!(foo < 1))
			{
				loading = false;
				break;
			}
		}
	}
	public virtual IEnumerator LoadLevel(int levelIndex)
	{
		// A request that comes while a fade is already running loads straight away, without
		// another fade.
		if (isProgressing)
		{
			Time.timeScale = 1;
			Application.LoadLevel(levelIndex);
			System.GC.Collect();
			yield break;
		}
		myTexture.enabled = true;
		isProgressing = true;
		UICamera.noFuckingControl = true;
		yield return StartCoroutine(StartLoading());
		Time.timeScale = 1;
		if (StrengthenManager.singleTon!=null)
		StrengthenManager.singleTon.BackFromStrengthen();
		Application.LoadLevel(levelIndex);
	}
	public virtual IEnumerator LoadLevel(string levelName)
	{
		yield return StartCoroutine(LoadLevel(levelName, 0f));
	}
	public virtual IEnumerator LoadLevel(string levelName, float yiledTime)
	{
		// Entering MainGame is refused, with no state changed, if the IP check fails or any part
		// count check for indexes 0 to 2 fails.
		if ((levelName == "MainGame"))
		{
			if (!PlayerData.singleTon.CheckIpAvailible()) yield break;
			for (int i = 0; i < 3; i++)
			{
				if (!PlayerData.singleTon.ChekPartCountAvailible(i)) yield break;
			}
		}
		myTexture.enabled = true;
		isProgressing = true;
		UICamera.noFuckingControl = true;
		if (Timer.singleTon!=null)
		yield return StartCoroutine(Timer.singleTon.WaitForRealSeconds(yiledTime));
		yield return StartCoroutine(StartLoading());
		Time.timeScale = 1;
		if ((Application.platform == RuntimePlatform.WP8Player || GlobalOption.suckerDevice))
		{
			Application.LoadLevel("LoadingScene");
		}
if (StrengthenManager.singleTon!=null)
		StrengthenManager.singleTon.BackFromStrengthen();
		Application.LoadLevel(levelName);
		System.GC.Collect();
	}
	public virtual IEnumerator BeginLoadingAnim()
	{
		if (isProgressing) yield break;
		myTexture.enabled = true;
		isProgressing = true;
		UICamera.noFuckingControl = true;
		yield return StartCoroutine(StartLoading());
	}
	public virtual IEnumerator FinishLoadingAnim()
	{
		this.StopCoroutine("StartLoadingOver");
		yield return StartCoroutine("StartLoadingOver");
		isProgressing = false;
		UICamera.noFuckingControl = false;
		this.myTexture.enabled = false;
	}
}
