/*
 * Destroys its whole game object on Awake, so it disappears once the game runs.
 */
using System;
using Random=UnityEngine.Random;
using Object=UnityEngine.Object;

[Serializable]
public class ThisIsUsedOnlyForEditor : UnityEngine.MonoBehaviour
{
	public virtual void Awake ()
	{
		Object.Destroy(gameObject);
	}

	public virtual void Main ()
	{
	}

}
