/*
 * Tab for one chat group: each frame it shows the selected sprite and white text when
 * ChatManager's current group equals myIndex, and clicking selects that group.
 */
using UnityEngine;
[System.Serializable]
public class ChatItemPage : MonoBehaviour
{
	public int myIndex;
	public UISprite  myBg;
	public string myBgSelect;
	public string myBgNoSelect;
	public UILabel myLabel;

	
	public virtual void  Update (){
		if(ChatManager.singleTon.curGroup==myIndex){
			myBg.spriteName=myBgSelect;
			myLabel.color=Color.white;
		}else{
			myBg.spriteName=myBgNoSelect;
			myLabel.color=Color.gray;
		}
	}
	public virtual void  OnClick (){ChatManager.singleTon.SelectGroup(myIndex); }

}
