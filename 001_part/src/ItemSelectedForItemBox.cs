/*
 * Moves a highlight marker over a given transform, copying x and y but keeping the marker's own z
 * so its depth is unchanged.
 */
using UnityEngine;

[System.Serializable]
public class ItemSelectedForItemBox : MonoBehaviour
{
	[System.NonSerialized]
	public static ItemSelectedForItemBox singleTon;
	public Transform myTF;

	public virtual void Awake ()
	{
	    singleTon = this;
	    this.myTF = this.transform;
	}
	
	public static  void Call ( Transform tf ){
		singleTon.myTF.position = new Vector3(tf.position.x,tf.position.y,singleTon.myTF.position.z);
	}
}
