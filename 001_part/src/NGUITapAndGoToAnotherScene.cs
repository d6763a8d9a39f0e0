/*
 * On click, loads targetScene after optional level gating and a check against the shared scene
 * key.
 */
using System;
using UnityEngine;

[Serializable]
public class NGUITapAndGoToAnotherScene : MonoBehaviour
{
	[NonSerialized]
	public static string sceneKeyCode;

	public string targetScene;
	public string keyCode;

	public float yieldTime;

	public int levelRequire;

	public bool unionRelate;

	public virtual void OnClick()
	{
		// A positive levelRequire must be unlocked unless TurtManager.singleTon.dontDisplay is
		// set. -1 shows NotNow and stops, and 0 skips gating.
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

		// Reloading the current scene is allowed only to switch to a different, non-empty keyCode.
		// The static sceneKeyCode is also read by the other scene loader.
		if (Application.loadedLevelName == targetScene)
		{
			if (string.IsNullOrEmpty(keyCode) || keyCode == sceneKeyCode)
				return;
		}

		if (!string.IsNullOrEmpty(keyCode))
			sceneKeyCode = keyCode;
		StartCoroutine(ApplicationLoader.singleTon.LoadLevel(targetScene, yieldTime));
	}
}
