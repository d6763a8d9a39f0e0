/*
 * Drives a chat window with three tabs: 0 is the lobby, 1 is the union room and 2 is private
 * messages. A single persistent instance owns the label, the inputs and the camera, while static
 * fields track the union room and the room being shown. OpenChat shows the window and calls
 * RefreshMessage, which rebuilds the label from up to 50 stored messages. Send checks the input
 * against a comma-separated word list, then either posts a public message or stores and sends a
 * private one. Message fields are separated by "{n}".
 */
using System;
using UnityEngine;

[Serializable]
public class ChatManager : MonoBehaviour
{
	/// <summary>
	/// Active tab: 0 lobby, 1 union, 2 private; Send uses it to choose how to route text.
	/// </summary>
	public int curGroup;
	public UILabel myLabel;
	public UIPanel myLabelPanel;
	public UIInput myInput;
	public GameObject nickNameObj;
	public UIInput nickNameInput;
	public GameObject myRoot;
	public Camera myCamera;
	public TextAsset dirtyWordTextAsset;

	[NonSerialized]
	public static ChatManager singleTon;
	[NonSerialized]
	public static bool chatIsOpen;
	[NonSerialized]
	public static string[] dirtyWords;
	[NonSerialized]
	public static string lastUnionId;
	[NonSerialized]
	public static string joiningUnionId;
	[NonSerialized]
	public static string currentRoomName;
	[NonSerialized]
	public static int i;


	public void Awake()
	{
		// The first instance becomes the singleton and survives scene loads together with its
		// root; any later duplicate destroys itself and its root.
		if (!singleTon)
		{
			singleTon = this;
			DontDestroyOnLoad(myRoot);
			DontDestroyOnLoad(gameObject);
			myRoot.SetActive(false);
			// Splits the word asset on commas; Send checks the input against each resulting entry.
			dirtyWords = System.Text.RegularExpressions.Regex.Split(dirtyWordTextAsset.text, ",", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		
		}else
		{
			Destroy(myRoot);
			Destroy(gameObject);
		}
	}
	
	public void Update()
	{
		// Closes the chat on any frame where TurtManager reports it is displaying.
		if (TurtManager.displaying)
			CloseChat();
	}
	
	public static void  JoinUnion()
	{
		// Does nothing when the player has no union id.
		if (PlayerUnionData.singleTon.playerUnionId!=string.Empty)
		{
			// A union id that differs from lastUnionId makes it leave that recorded room first.
			if (PlayerUnionData.singleTon.playerUnionId!=lastUnionId)
			{
				LeaveUnion();
			}
			if (!SFSLobbyBinding.IsJoinedRoom(PlayerUnionData.singleTon.playerUnionId))
			{
				// Queues the id in needJoinUnions without duplicates and records it as
				// joiningUnionId. It joins the room directly if it exists, otherwise it sends a
				// createGuild request with the player's nickname and the union id.
				if(!SFSLobbyEventListener.needJoinUnions.Contains(PlayerUnionData.singleTon.playerUnionId))
						SFSLobbyEventListener.needJoinUnions.Add(PlayerUnionData.singleTon.playerUnionId);
				joiningUnionId=PlayerUnionData.singleTon.playerUnionId;
				if (SFSLobbyBinding.IsExistRoom(PlayerUnionData.singleTon.playerUnionId))
					SFSLobbyBinding.JoinRoom(PlayerUnionData.singleTon.playerUnionId);
				else
				{
					var pairs = new System.Collections.Generic.List<string[]>();
					pairs.Add(new string[]{"nickname",PlayerData.singleTon.playerName});
					pairs.Add(new string[]{"gid",PlayerUnionData.singleTon.playerUnionId});
					SFSLobbyBinding.SendExtension("createGuild",pairs);
				}
			}
		}

	}
	
	public static void  LeaveUnion()
	{
		// Leaves the recorded room and clears the record, so a repeat call does nothing.
		if (lastUnionId!=string.Empty)
		{
			SFSLobbyBinding.LeaveRoom(lastUnionId);
			lastUnionId=string.Empty;
		}
	}
	
	/// <summary>
	/// Rebuilds the label for tab msgType. Tab 1 first tries to join the union room, tab 2 shows
	/// the nickname field, tab 0 reads "TheLobby" and the other tabs read the union id's room.
	/// </summary>
	public static void  RefreshMessage(int msgType, bool amendPos)
	{
		if (msgType==1)
			JoinUnion();
		singleTon.curGroup=msgType;
		singleTon.nickNameObj.SetActive(msgType==2);
		singleTon.ClearChat();
		currentRoomName=msgType!=0? PlayerUnionData.singleTon.playerUnionId:"TheLobby";
		System.Collections.ArrayList msgs=null;
		string[] msgDetail=null;
		string playerName=null;
		string nickName=null;
		string playerVipLevel=null;
		string text=null;
		if (msgType == 2)
		{
			foreach (System.Collections.ArrayList msg in SFSLobbyBinding.GetPrivateMessages(50))
			{
				msgs=msg;
				// Only entries whose third element contains "{n}" are parsed. For example,
				// "{n}priMsg{n}Ann{n}Bob{n}hi" splits into {"", "priMsg", "Ann", "Bob", "hi"}, so
				// index 1 is the kind and five parts are needed.
				if ((msgs[2] as string).Contains("{n}"))
				{
					msgDetail = System.Text.RegularExpressions.Regex.Split(msgs[2] as string, "{n}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					if (msgDetail[1] == "priMsg" && msgDetail.Length > 4)
					{
						playerName = msgDetail[2];
						nickName = msgDetail[3];
						text = msgDetail[4];
						// The player's own messages name the recipient nickname; other messages
						// name the sender.
						if (playerName == PlayerData.singleTon.playerName)
							singleTon.AddChat(LocLang.GetLocString("Dou_Addon_Dou_ITalkToOther").Replace("{player}","[8888ff]"+nickName+"[-]")+"[8888ff]:[-]"+text);
						else
							singleTon.AddChat(LocLang.GetLocString("Dou_Addon_Dou_OtherTalkToMe").Replace("{player}","[8888ff]"+playerName+"[-]")+"[8888ff]:[-]"+text);
					}else if (msgDetail[1] == "MsgLog")
							singleTon.AddChat("[888888]"+LocLang.GetLocString("Dou_Addon_Dou_MessageLog")+"[-]");
							else if (msgDetail[1] == "NotOnline")
							singleTon.AddChat("[888888]"+LocLang.GetLocString("Dou_Addon_Dou_NotOnLine")+"[-]");
				}	
			}
		}
		else
		{
			foreach (System.Collections.ArrayList msg in SFSLobbyBinding.GetPublicMessages(currentRoomName,50))
			{
				msgs=msg;
				if ((msgs[2] as string).Contains("{n}"))
				{
					msgDetail = System.Text.RegularExpressions.Regex.Split(msgs[2] as string, "{n}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					if (msgDetail[1] == "pubMsg" && msgDetail.Length > 4)
					{
						playerName = msgDetail[2];
						playerVipLevel = msgDetail[3];
				        text = msgDetail[4];
						int vipLevel;
						// A VIP level that does not parse counts as 0, and only a level above 0
						// adds the yellow tag, e.g. "3" gives "[VIP3]".
						if (!int.TryParse(playerVipLevel, out vipLevel))
							vipLevel = 0;
						singleTon.AddChat((vipLevel>0? "[ffff00][VIP"+playerVipLevel+"][-]":string.Empty)+"[8888ff]"+playerName+":[-]"+text);
					}
				}	
			}
		}
		// playerName ends up holding the sender of the last parsed message. The view resets when
		// the newest shown message is the player's own, or when the caller asks for it.
		singleTon.AmendPosition(amendPos || playerName==PlayerData.singleTon.playerName);
	}
	
	public void  SelectGroup(int groupIndex)
	{
		// Choosing the current tab does nothing. Choosing the union tab without a union id shows a
		// popup instead of switching.
		if (groupIndex!=curGroup)
			if (groupIndex==1 && PlayerUnionData.singleTon.playerUnionId==string.Empty)
			{
				PopupManager.SetCallBack(null,string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Dou_ChatManager_Deblocking"), "OK");
			}
			else
				RefreshMessage(groupIndex,true);
	}
	
	public void  DisplayChat(string[] strs)
	{
		myLabel.text=string.Empty;
		// Each string gets a leading newline, so the text begins with an empty line.
		var enumerator= strs.GetEnumerator();
		while (enumerator.MoveNext())
			myLabel.text+="\n"+enumerator.Current;
	}
	
	public void  ClearChat()
	{
		myLabel.text=string.Empty;
	}
	
	public void  AddChat(string str)
	{
		myLabel.text+="\n"+str;
	}
	public void  AmendPosition(bool must)
	{
		// Resets unless the label's height times 22 reaches 500, or when forced. The reset puts
		// the panel at x 0, y 27, the clip offset at 0,0 and the label at y -197.
		if (myLabel.relativeSize.y*22<500 || must)
		{
			Vector3 panelPosition=myLabelPanel.transform.localPosition;
			// Vector3 and Vector4 are value copies, so each component is read, changed and written
			// back.
			panelPosition.x=0;
			myLabelPanel.transform.localPosition=panelPosition;
			panelPosition=myLabelPanel.transform.localPosition;
			panelPosition.y=27;
			myLabelPanel.transform.localPosition=panelPosition;
			Vector4 clipRange=myLabelPanel.clipRange;
			clipRange.x=0;
			myLabelPanel.clipRange=clipRange;
			clipRange=myLabelPanel.clipRange;
			clipRange.y=0;
			myLabelPanel.clipRange=clipRange;
			Vector3 labelPosition=myLabel.transform.localPosition;
			labelPosition.y=-197;
			myLabel.transform.localPosition=labelPosition;
		}
	}
	
	public void  Send()
	{
		if (myInput.text!=string.Empty)
		{
			// Uses the static field i as the counter. Any listed word found as a substring blocks
			// the send and shows a popup.
			for (i = 0; i < dirtyWords.Length; i++)
			{
				if (myInput.text.Contains(dirtyWords[i]))
				{
					PopupManager.SetCallBack(null,string.Empty);
					PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Chat_MessageIllegal"), "OK");
					return;
				}
			}
			// A private send needs a nickname that is not the player's own.
			if (curGroup==2)
			{
				if (nickNameInput.text==string.Empty)
				{
					PopupManager.SetCallBack(null,string.Empty);
					PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Dou_Addon_Dou_PleaseInputNickName"), "OK");
				}
				else
				{
					if (nickNameInput.text==PlayerData.singleTon.playerName)
					{
						PopupManager.SetCallBack(null,string.Empty);
						PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Dou_Addon_Dou_TalkToSelf"), "OK");
					}
					else
					{
						// Stores the message locally in the same "{n}" format that RefreshMessage
						// parses, then sends it through the privateMessage extension, so it shows
						// in the refresh straight away.
						var msg=new System.Collections.ArrayList();
						msg.Add(string.Empty);
						msg.Add(PlayerData.singleTon.playerName);
						msg.Add("{n}priMsg{n}" + PlayerData.singleTon.playerName + "{n}" + nickNameInput.text + "{n}" + myInput.text);
						msg.Add(null);
						SFSLobbyBinding.InsertPrivateMessages(msg,false);
						var pairs = new System.Collections.Generic.List<string[]>();
						pairs.Add(new string[]{"msg","{n}priMsg{n}" + PlayerData.singleTon.playerName + "{n}" + nickNameInput.text + "{n}" + myInput.text});
						pairs.Add(new string[]{"nickname",nickNameInput.text});
						SFSLobbyBinding.SendExtension("privateMessage",pairs);
						myInput.text=string.Empty;
						RefreshMessage(2,true);
					}
				}
			}
			else
			{
				// Prefixes "0" for the lobby or "1_" plus the union id, then "\r\t\n", then the
				// pubMsg fields. It sends to currentRoomName, which the last RefreshMessage set.
				SFSLobbyBinding.SendPublicMessage((curGroup!=0?"1_" + PlayerUnionData.singleTon.playerUnionId + "\r\t\n":"0\r\t\n") 
	                + "{n}pubMsg{n}" + PlayerData.singleTon.playerName + "{n}" + PlayerData.singleTon.playerVipLevel + "{n}" + myInput.text,currentRoomName);
	            myInput.text=string.Empty;
			}
		}
	}
	public static void  OpenChat(int tabIndex)
	{
		// Does nothing until a ChatManager has run Awake.
		if (singleTon)
		{
			singleTon.myCamera.enabled=true;
			singleTon.myRoot.SetActive(true);
			chatIsOpen=true;
			RefreshMessage(tabIndex,true);
		}
	}
	
	public void  CloseChat()
	{
		// Hides the window and camera; the label text stays until the next refresh.
		myCamera.enabled=false;
		myRoot.SetActive(false);
		chatIsOpen=false;
	}
}
