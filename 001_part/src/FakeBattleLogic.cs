/*
 * Runs a short scripted battle ending as a phase machine in fakePhase. In phase 1 it waits until
 * arrangement is over and at most one player unit is left, then starts FakeFin. FakeFin spawns
 * support 4, waits three seconds, turns on the noise effect and moves to phase 3. Phase 3 lowers
 * the time scale to zero, then phase 4 skips the tutorial to "Movie2.5".
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FakeBattleLogic : MonoBehaviour
{
	public virtual void Awake()
	{
		singleTon = this;
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		if( fakePhase == 1 )
		{
			if( !GameManager.singleTon.arrangePhase && GameManager.singleTon.playerUnitList.Count <= 1 )
			{
				fakePhase = 2;
				StartCoroutine_Auto(FakeFin());
			}
		}
		else if( fakePhase == 3 )
		{
			// Uses Timer.deltaRealTime instead of Time.deltaTime because the latter is scaled and
			// would shrink as timeScale drops.
			Time.timeScale = Mathf.Max(0f, Time.timeScale - Timer.deltaRealTime);
			if( !(Time.timeScale > 0f) )
			{
				Time.timeScale = 0f;
				fakePhase = 4;
				BeginTurt();
			}
		}
	}
	
	public virtual IEnumerator FakeFin()
	{
		GameManager.singleTon.CreatSupport(4, GameManager.singleTon.SearchBestSupportPos(true));
		yield return new WaitForSeconds(3f);
		nosieSPt.enabled = true;
		fakePhase = 3;
	}
	
	public virtual void BeginTurt()
	{
		TurtManager.singleTon.SkipTurt("Movie2.5");
	}
	
	[NonSerialized]
	public static FakeBattleLogic singleTon;
	
	public int fakePhase;
	
	public NoiseEffect nosieSPt;
}
