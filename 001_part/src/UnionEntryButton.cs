/*
 * On click, opens UnionMain when the player has a union id and UnionSearch otherwise, if the level
 * requirement is met or TurtManager.dontDisplay is set; it does nothing while either scene is
 * already loaded.
 */
using System;
using UnityEngine;

[Serializable]
public class UnionEntryButton : MonoBehaviour
{
	public UnionEntryButton () {}
	
	public virtual void OnClick ()
	{
		if (TurtManager.singleTon.dontDisplay || PlayerData.singleTon.CheckLevelUnlock(PlayerUnionData.singleTon.unionRequireLevel))
		{
			if (!(Application.loadedLevelName == "UnionSearch" || Application.loadedLevelName == "UnionMain"))
			{
				if (!string.IsNullOrEmpty(PlayerUnionData.singleTon.playerUnionId))
				{
					StartCoroutine(ApplicationLoader.singleTon.LoadLevel("UnionMain"));
				}
				else
				{
					StartCoroutine(ApplicationLoader.singleTon.LoadLevel("UnionSearch"));
				}
			}
		}
	}
}
