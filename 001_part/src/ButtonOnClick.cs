/*
 * On click, starts the growth-plan coroutine that claims the reward for this button's level.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonOnClick : MonoBehaviour
{
	public int level;

	public virtual void OnClick()
	{
		StartCoroutine_Auto(GrowthPlanMessager.singleTon.ReceiveLevelReward(level));
	}

	public virtual void Main()
	{
	}
}
