/*
 * Tab button for one item group: each frame it shows the selected or unselected sprite and a white
 * or gray label depending on ItemUIManager.curGroup, and a click selects its group.
 */
using UnityEngine;

[System.Serializable]
public class ItemPage : MonoBehaviour
{
	public int myIndex;
	public UISprite myBg;
	public string myBgSelect;
	public string myBgNoSelect;
	public UILabel myLabel;
	
	public virtual void Update ()
	{
		if( ItemUIManager.singleTon.curGroup == this.myIndex )
		{
			this.myBg.spriteName = this.myBgSelect;
			this.myLabel.color = Color.white;
		}
		else
		{
			this.myBg.spriteName = this.myBgNoSelect;
			this.myLabel.color = Color.gray;
		}
	}
	
	public virtual void OnClick ()
	{
		ItemUIManager.singleTon.SelectGroup(this.myIndex);
	}
}
