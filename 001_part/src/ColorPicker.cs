/*
 * One swatch in a color grid. It loads its mask from PlayerData.ColorDic by myKey, enlarges and
 * marks itself while its key matches newColor, and on click passes its mask to SelectColor.
 */
using UnityEngine;

[System.Serializable]
public class ColorPicker : MonoBehaviour
{
	public string myKey;
	public ColorMask myMask;
	public UITexture myBg;
	public UITexture myFace;
	public Transform myTF;
	public UITexture mySelect;
	public bool selecting;
	
	public virtual void Start ()
	{
		// If the key is absent, myMask and the face color keep whatever the inspector assigned.
		if (PlayerData.singleTon.ColorDic.ContainsKey (myKey))
		{
			myMask = PlayerData.singleTon.ColorDic[myKey];
			myFace.color = myMask.color;
		}
		myTF = transform;
	}
	
	public virtual void Update ()
	{
		if (UnityAssemblyManager.singleTon.newColor.key == myKey)
		{
			// The selected swatch grows by a quarter in x and y only.
			myTF.localScale = new Vector3 (1.25f, 1.25f, 1);
			mySelect.enabled = true;
		}
		else
		{
			myTF.localScale = new Vector3 (1, 1, 1);
			mySelect.enabled = false;
		}
	}

	public virtual void OnClick ()
	{
		UnityAssemblyManager.singleTon.SelectColor (myMask);
	}
}
