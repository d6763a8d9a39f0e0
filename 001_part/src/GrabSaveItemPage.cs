/*
 * Highlights this tab when the manager's current group equals myIndex, checking every frame.
 * Clicking it starts the manager's group-selection coroutine.
 */
using UnityEngine;

[System.Serializable]
public class GrabSaveItemPage : MonoBehaviour 
{
	public int myIndex;
	public UISprite myBg;
	public string myBgSelect;
	public string myBgNoSelect;
	public UILabel myLabel;
	public void Update () 
	{
		if(GrabSlaveManager.singleTon.curGroup==myIndex)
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
		// The coroutine runs on this component, so Unity stops it if this object is deactivated.
		StartCoroutine(GrabSlaveManager.singleTon.SelectGroup(myIndex));
	}
}
