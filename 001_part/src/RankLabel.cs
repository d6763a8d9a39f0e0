/*
 * Clicking starts a rank request for this label's index.
 */
using System;

[System.Serializable]
public class RankLabel : UnityEngine.MonoBehaviour
{
	public int myIndex;
	
	public virtual  void  OnClick() 
	{
		StartCoroutine(RankList.singleTon.GetPlayerRank(myIndex));
	}
}
