/*
 * Plays sound effects, held looping sounds and background music from one instance kept across
 * scenes. The static play methods do nothing when no instance exists or the matching option is
 * off. Update counts down two per-index arrays. One is a cooldown per effect, reduced by real
 * frame time. The other is a hold counter per looping sound, which stops that sound when it
 * reaches 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class AudioManager : MonoBehaviour
{
	[NonSerialized]
	public static AudioManager singleTon;
	public AudioSource[] myAudio;
	public float[] myAudioMinBlank;
	public float[] myAudioCurBlank;
	public AudioSource[] myContinueAudio;
	public int[] myContinueAudioPlayList;
	public AudioClip[] musicList;
	public AudioSource musicSource;
	public int[] levelMusicAutoPlayList;
	[NonSerialized]
	public static int i;
	public virtual IEnumerator Start()
	{
		if (!(singleTon!=null))
		{
			singleTon = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else Destroy(this.gameObject);
		myContinueAudioPlayList = new int[myContinueAudio.Length];
		yield return null;
		PlayMusic(0);
	}
	public virtual void Update()
	{
		i = 0;
		for (;i < myContinueAudioPlayList.Length; i++)
		{
			if (myContinueAudioPlayList[i] > 0)
			{
				// PlayContinueSound sets the counter to 2, so the source stops two Updates after
				// the last call: 2 → 1 → 0, then Stop.
				myContinueAudioPlayList[i] = myContinueAudioPlayList[i] - 1;
				if (myContinueAudioPlayList[i] == 0)
				singleTon.myContinueAudio[i].Stop();
			}
		}
		i = 0;
		for (;i < myAudioCurBlank.Length; i++)
		{
			if (!(myAudioCurBlank[i] <= 0))
			myAudioCurBlank[i] = myAudioCurBlank[i] - Timer.deltaRealTime;
		}
	}
	public static void PlaySound(int index)
	{
		if (!(singleTon!=null) || !GlobalOption.enableSound) return;
		if (singleTon.myAudio.Length <= index) return;
		// Cooldown: a replay within myAudioMinBlank real seconds of the last one is dropped. The
		// index must also be valid for both blank arrays.
		if (!(singleTon.myAudioCurBlank[index] <= 0)) return;
		singleTon.myAudio[index].Play();
		singleTon.myAudioCurBlank[index] = singleTon.myAudioMinBlank[index];
	}
	public static void PlayMusic(int index)
	{
		if (!(singleTon!=null) || !GlobalOption.enableMusic) return;
		if (singleTon.musicList.Length <= index) return;
		// Asking for the track that is already loaded keeps it playing instead of restarting it.
		if (singleTon.musicSource.clip == singleTon.musicList[index]) return;
		singleTon.musicSource.Stop();
		singleTon.musicSource.clip = singleTon.musicList[index];
		singleTon.musicSource.Play();
	}
	public static void PlayContinueSound(int index)
	{
		if (!(singleTon!=null) || !GlobalOption.enableSound) return;
		if (singleTon.myAudio.Length <= index) return;
		if (singleTon.myContinueAudioPlayList[index] == 0)
		singleTon.myContinueAudio[index].Play();
		singleTon.myContinueAudioPlayList[index] = 2;
	}
	public virtual void OnLevelWasLoaded()
	{
		if ((Application.loadedLevelName.Contains("MainGame")))
		{
			// Random.Range with ints excludes the upper bound, so the track index is 2 to 5.
			PlayMusic(UnityEngine.Random.Range(2, 6));
		}
else if (levelMusicAutoPlayList.Length > Application.loadedLevel)
		{
			PlayMusic(levelMusicAutoPlayList[Application.loadedLevel]);
		}
	}
	public virtual void SetMusicEnable(bool bol)
	{
		GlobalOption.enableMusic = bol;
		if ((bol))
		OnLevelWasLoaded();
else 
		{
			musicSource.Stop();
			// Clearing the clip lets a later PlayMusic of the same index pass the same-clip check
			// and start again.
			musicSource.clip = null;
		}
		GlobalOption.SaveAll();
	}
}
