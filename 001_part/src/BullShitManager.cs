/*
 * Steps through a list of speaker entries one at a time. Inti stores the list and shows the first
 * entry, and each Click advances to the next entry and hides the object after the last. The static
 * displaying flag stays true while the sequence is on screen.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

[Serializable]
public class BullShitManager : MonoBehaviour
{
	[NonSerialized]
	public static bool displaying;
	public List<LevelBSData> bullshits;
	public int curShit;
	public UITexture shitPic;
	public UILabel shitLabel;
	public Transform leftShitPicAnchor;
	public Transform rightShitPicAnchor;
	public Transform leftShitLabelAnchor;
	public Transform rightShitLabelAnchor;
	
	public void Inti(List<LevelBSData> data)
	{
		// A null or empty list clears displaying again right away, and the object's active state
		// is left as it was.
		displaying = true;
		bullshits = data;
		if (bullshits == null || bullshits.Count == 0)
		{
			displaying = false;
			return;
		}
		gameObject.SetActive(true);
		curShit = 0;
		DisplayShit();
	}
	
	public void DisplayShit()
	{
		// curShit must be a valid index; Inti and Click keep it below the list count.
		LevelBSData lbd = bullshits[curShit];
		if (lbd.left)
		{
			shitPic.transform.parent = leftShitPicAnchor;
			shitLabel.transform.parent = leftShitLabelAnchor;
		}
		else
		{
			shitPic.transform.parent = rightShitPicAnchor;
			shitLabel.transform.parent = rightShitLabelAnchor;
		}
		// Reparenting and then zeroing the local position puts the picture and label exactly on
		// the chosen anchor.
		shitPic.transform.localPosition = Vector3.zero;
		shitPic.transform.localScale = Vector3.one;
		shitLabel.transform.localPosition = Vector3.zero;
		shitPic.material.mainTexture = Resources.Load("Icon/Driver/Big/" + lbd.bsAvatar) as Texture;
		shitLabel.text = "[ffff00]" + lbd.bsName + "[-]\n";
		shitLabel.text += lbd.bsContent;
	}
	
	public void Click()
	{
		curShit++;
		// With three entries, the third Click makes curShit 3, hides the object and plays no
		// sound.
		if (curShit >= bullshits.Count)
		{
			gameObject.SetActive(false);
			displaying = false;
		}
		else
		{
			AudioManager.PlaySound(4);
			DisplayShit();
		}
	}
		
	public void Main() {}
}
