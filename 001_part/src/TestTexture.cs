/*
 * Test handler that shows tex in two texture popups of size 1 by 1, with the last flag true and
 * then false; its Tap takes no argument.
 */
using UnityEngine;

[System.Serializable]
public class TestTexture : MonoBehaviour
{
	public Texture tex;
	
	public virtual void OnClick ()
	{	
		PopupManager.SetCallBack(gameObject, "Tap");
		PopupManager.CallSimpleTexture(tex, new Vector2(1 , 1), true);
		PopupManager.CallSimpleTexture(tex, new Vector2(1 , 1), false);
	}
	
	public virtual void Tap ()
	{
		Debug.Log("玩家关闭了图片");
	}
}
