/*
 * Chooses the dynamic font for the shared UI font at startup; WP8 keeps the one it already has.
 */
using UnityEngine;

[System.Serializable]
public class DynamicFontFixer:MonoBehaviour
{
	public GameObject androifFixer;
	public TextMesh androidFixerMesh;
	public UIFont curUIFont;
	public Font androidFont;
	public Font iphoneFont;
	
	public void Awake()
	{
		if (Application.platform == RuntimePlatform.Android ) 
		{
			curUIFont.dynamicFont= androidFont;
			
			// On Android it also turns on the fixer object and gives its text mesh one character
			// at size 1300.
			androifFixer.SetActive(true);
			androidFixerMesh.fontSize = 1300;
			androidFixerMesh.text = "一";
		} else if (Application.platform != RuntimePlatform.WP8Player) 
		{
			curUIFont.dynamicFont= iphoneFont;
		}
	}
}
