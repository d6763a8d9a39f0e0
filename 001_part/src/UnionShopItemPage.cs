using UnityEngine;

/// <summary>
/// Tab button for one shop group. Each frame it shows the selected sprite and a white label when
/// curGroup equals myIndex, otherwise the other sprite and gray. A click selects its group.
/// </summary>
public class UnionShopItemPage : MonoBehaviour {
	
	public int myIndex;
	public UISprite myBg;
	public string myBgSelect;
	public string myBgNoSelect;
	public UILabel myLabel;
	// Update is called once per frame
	void Update ()
	{
		if(UnionShopUIManager.singleTon.curGroup == myIndex)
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
	
	public void OnClick ()
	{
		UnionShopUIManager.singleTon.SelectGroup(myIndex);
	}
	
}
