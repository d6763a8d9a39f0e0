/*
 * Test button that sets the popup scale to a random value between 0.5 and 2 and logs it.
 */
using UnityEngine;

[System.Serializable]
public class TestSize : MonoBehaviour
{
	public virtual void OnClick ()
	{	
		float tempFlot = Random.Range(0.5f , 2f);
		Debug.Log("设置缩放为 " + tempFlot);
		
		PopupManager.SetSize(tempFlot);
	}
}
