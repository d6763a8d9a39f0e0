/*
 * Click handler that returns from the friend list window to the qinLue window through the static
 * selectMessage instance.
 */
using UnityEngine;

[System.Serializable]
public class selectFriendListBackQinLue : MonoBehaviour {
	
	public virtual void  OnClick (){
		selectMessage.mySelectMessage.friendListBackToQinLue();
	}
}
