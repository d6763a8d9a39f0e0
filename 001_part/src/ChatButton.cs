/*
 * Clicking this component asks ChatManager to open the chat of the configured chatType.
 */
using UnityEngine;

[System.Serializable]
public class ChatButton : MonoBehaviour
{
	public int chatType;
	
	public virtual void  OnClick (){
		ChatManager.OpenChat(chatType);
	}
	
	public virtual void  Main (){
	}
}
