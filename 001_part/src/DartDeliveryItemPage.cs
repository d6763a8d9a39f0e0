/*
 * Acts as one group tab. Each frame it shows the selected sprite and a white label when the
 * manager's curGroup equals myIndex, and otherwise the unselected sprite and gray. Clicking it
 * selects that group.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class DartDeliveryItemPage:MonoBehaviour
{
	public int myIndex;
	
	public UISprite myBg;
	
	public string myBgSelect;
	public string myBgNoSelect;
	
	public UILabel myLabel;

	public void Update ()
	{
		if(DartDeliveryManager.singleTon.curGroup==myIndex)
		{
			myBg.spriteName=myBgSelect;
			myLabel.color=Color.white;
		}
		else
		{
			myBg.spriteName=myBgNoSelect;
			myLabel.color=Color.gray;
		}
	}
	
	public void OnClick ()
	{
		DartDeliveryManager.singleTon.SelectGroup(myIndex);
	}
	
	public void Main ()
	{
	}
}
