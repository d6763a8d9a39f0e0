/*
 * Steps through cutScenes one per tap, swapping scenes between the loader's begin and finish
 * animations. After the last scene it sets game mode 99 and loads MainGame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class CutSceneManager:MonoBehaviour
{
	public GameObject[] cutScenes;
	public int curScene;
	public Collider tapCollider;
	public UITweener maskTweener;

	public void Start ()
	{
	}
	
	public IEnumerator PlayerTap ()
	{
		if(curScene<cutScenes.Length-1)
			yield return StartCoroutine(LoadNextScene());
		else
		{
			GlobalOption.gameMode = 99;
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
		}
	}
	
	public IEnumerator LoadNextScene ()
	{
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		cutScenes[curScene].SetActive(false);
		curScene++;
		cutScenes[curScene].SetActive(true);

		yield return StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	public void Main ()
	{
	}
}
