using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the player's activity events, such as a guild tech unlocked or upgraded, in the order
/// they happen.
/// </summary>
[System.Serializable]
public class ActivityEventManager : MonoBehaviour
{
	[System.NonSerialized]
	public static ActivityEventManager singleTon;

	public List<ActivityEvent> queuedEvents = new List<ActivityEvent>();

	public virtual void Awake()
	{
		singleTon = this;
		DontDestroyOnLoad(gameObject);
	}

	public virtual void QueueEvent(ActivityEvent activityEvent)
	{
		queuedEvents.Add(activityEvent);
	}
}

public class ActivityEvent
{
}

public class UnlockSkillEvent : ActivityEvent
{
}

public class UpgradeSkillEvent : ActivityEvent
{
}
