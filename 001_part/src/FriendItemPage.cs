/*
 * A group tab that each frame shows the selected sprite and white text when
 * FriendUIManager.curGroup equals myIndex, and otherwise the other sprite with gray text. A click
 * starts SelectGroup for myIndex.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class FriendItemPage : MonoBehaviour
{
	public int myIndex;
	public UISprite myBg;
	public string myBgSelect;
	public string myBgNoSelect;
   
	public UILabel myLabel;
   
	public virtual void Update()
	{
		if (FriendUIManager.singleTon.curGroup == myIndex)
		{
			myBg.spriteName = myBgSelect;
			myLabel.color = Color.white;
		}
		else
		{
			myBg.spriteName = myBgNoSelect;
			myLabel.color = Color.gray;
		}
   
	}

	public virtual void OnClick()
	{
		base.StartCoroutine(FriendUIManager.singleTon.SelectGroup(myIndex));
	}

	public virtual void Main() {}
}
