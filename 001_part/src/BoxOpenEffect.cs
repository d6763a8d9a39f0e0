/*
 * Awake stores the static singleTon so callers can emit the box-open particle myData through
 * NewParticleManager at any position and size.
 */
using UnityEngine;

[System.Serializable]
public class BoxOpenEffect : MonoBehaviour
{
	[System.NonSerialized]
	public static BoxOpenEffect singleTon;

	public NewParticleData myData;

	public virtual void  Awake ()
	{
		singleTon = this;
	}

	public virtual void  Emit (Vector3 pos, float size)
	{
		NewParticleManager.singleTon.ParticleEmit(myData, pos, size);
	}

	public virtual void  Main ()
	{
	}
}
