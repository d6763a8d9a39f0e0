/*
 * Passes each click to the player data singleton's refill request.
 */
using System;
using Random=UnityEngine.Random;

[Serializable]
public class StaticUIRefillButton : UnityEngine.MonoBehaviour
{
	public virtual void OnClick ()
	{
		PlayerData.singleTon.PlayerWantToRefill();
	}

	public virtual void Main ()
	{
	}

}
