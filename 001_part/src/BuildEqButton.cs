/*
 * A click starts BlackMarketManager's BuildAEquip draw for myIndex, the draw level 0 to 3.
 */
using UnityEngine;

[System.Serializable]
public class BuildEqButton : MonoBehaviour
{
	public int myIndex;

	public virtual void  OnClick ()
	{
		StartCoroutine(BlackMarketManager.singleTon.BuildAEquip(myIndex));
	}

	public virtual void  Main ()
	{
	}
}
