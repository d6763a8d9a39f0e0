/*
 * Test button that sets the popup offset to a random vector, each component between -0.5 and 0.5,
 * and logs it.
 */
using UnityEngine;

[System.Serializable]
public class TestOffset : MonoBehaviour
{
	public virtual void OnClick ()
	{	
		Vector2 tempVec2 = new Vector2( Random.Range( -0.5f , 0.5f) , Random.Range( -0.5f , 0.5f) );
		Debug.Log("设置偏移为 " + tempVec2);
		
		PopupManager.SetOffset(tempVec2);
	}
}
