/*
 * Works like NGUITapAndGoToAnotherScene and shares its sceneKeyCode. It ignores clicks while
 * disabled and, outside test builds, also requires PlayerData's capacity checks to pass before
 * loading.
 */
using System;
using UnityEngine;

[Serializable]
public class NGUITapAndGoToAnotherSceneIfEverythineFine : MonoBehaviour
{
	public string targetScene;
	public string keyCode;
	public int levelRequire;

	[NonSerialized]
	public static string CSIpHigh = "Commander, your battle units' total Industry Points is beyond your war factory capacity, please edit your units.{l}指挥官,您的单位领导力总和超过了当前等级限制,请访问重工厂进行编辑。";
	[NonSerialized]
	public static string CSPartTooMuch = "Commander, your have too much parts to keep them safe in the armory, please sell or disassembly some.{l}指挥官,您的未装配军备超过了军械库可容纳上限，请访问军械库卖掉或拆解掉一些军备。";

	public virtual void OnClick()
	{
		if (!base.enabled)
			return;

		if (levelRequire > 0)
		{
			if (!TurtManager.singleTon.dontDisplay)
			{
				if (!PlayerData.singleTon.CheckLevelUnlock(levelRequire))
					return;
			}
		}
		else if (levelRequire == -1)
		{
			PlayerData.singleTon.NotNow();
			return;
		}

		if (Application.loadedLevelName == targetScene)
		{
			if (string.IsNullOrEmpty(keyCode) || keyCode == NGUITapAndGoToAnotherScene.sceneKeyCode)
				return;
		}
		// Each check returns early on failure. Part counts are checked for indices 0, 1 and 2,
		// stopping at the first one that fails.
		if (!GlobalOption.testBuild)
		{
			if (!PlayerData.singleTon.CheckIpAvailible())
				return;

			for (int i = 0; i < 3; i++)
			{
				if (!PlayerData.singleTon.ChekPartCountAvailible(i))
					return;
			}
		}

		if (!string.IsNullOrEmpty(keyCode))
			NGUITapAndGoToAnotherScene.sceneKeyCode = keyCode;
		// Uses the LoadLevel overload without a delay, unlike the plain loader, which passes
		// yieldTime.
		StartCoroutine(ApplicationLoader.singleTon.LoadLevel(targetScene));

	}
}
