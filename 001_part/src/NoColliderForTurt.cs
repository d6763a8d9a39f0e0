/*
 * Each frame sets myCollider's enabled state from TurtManager.
 */
using UnityEngine;

[System.Serializable]
public class NoColliderForTurt : MonoBehaviour {
	
	public Collider myCollider;
	
	public string myTurtLesson;

	public void Start (){
	}
	
	public void Update (){
		// While myTurtLesson is set and differs from the current progress, the collider stays on.
		// Otherwise it is on only while TurtManager.displaying is false.
		if( !string.IsNullOrEmpty( myTurtLesson ) && TurtManager.singleTon.GetCurProgress() != myTurtLesson )	myCollider.enabled = true;
		else myCollider.enabled = !TurtManager.displaying;
	}
}
