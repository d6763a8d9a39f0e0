/*
 * Plays a one-time fly-in: the object drops 400 units, then tweens back up over 0.35 seconds.
 */
using UnityEngine;

[System.Serializable]
public class  BottonFlyIn:MonoBehaviour
{
	[System.NonSerialized]public static iTween.EaseType uiFlyType = iTween.EaseType.easeOutExpo;

	public bool played;

	public void PlayAnim(int index)
	{
		if(played) return;
		played = true;
		Vector3 startPos = transform.localPosition;
		startPos.y = transform.localPosition.y - 400;
		transform.localPosition = startPos;
		// A delay of 0.05 seconds per index staggers buttons that share one call.
		iTween.MoveTo(gameObject,iTween.Hash("y",transform.localPosition.y + 400,"easeType",uiFlyType,"islocal",true,"time",0.35f,"delay",0.05f*index));	
	}
	
}
