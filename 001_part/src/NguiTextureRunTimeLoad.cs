/*
 * Loads the texture at dir from Resources while enabled and drops the reference when disabled; a
 * missing asset leaves it null.
 */
using UnityEngine;

[System.Serializable]
public class NguiTextureRunTimeLoad : MonoBehaviour {
	public UITexture myTexture;
	public string dir;
	
	public  void OnEnable() {
		myTexture.mainTexture = Resources.Load(dir, typeof(Texture2D)) as Texture2D;
	}
	public  void OnDisable() {
		myTexture.mainTexture = null;
	}
}
