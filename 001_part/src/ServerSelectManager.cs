/*
 * Fetches the game server list from the master server and lays it out as a two-column button list,
 * with recently used servers above the full list. Start makes sure a device id exists, then runs
 * GetServerList, which loads the language pack, posts the version and platform, turns each JSON
 * entry except "v" into a ServerData and hands the result to IntiServerList. IntiServerList
 * rebuilds serverDic, serverKeyList and recentKeyList, preselects a server through SelectSeverData
 * and places the buttons. SeverSelectedAndGameStart later saves the chosen server at the head of
 * the recent list and opens the lobby connection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;//正则

[System.Serializable]
public class ServerSelectManager : MonoBehaviour
{	
	[System.NonSerialized]
	public static ServerSelectManager singleTon;

	public ServerData curServerData;
	/// <summary>
	/// Maps a server key to its data; serverKeyList holds the same keys in display order.
	/// </summary>
	public Dictionary<string, ServerData> serverDic = new Dictionary<string, ServerData>();
	public List<string> serverKeyList = new List<string>();
	/// <summary>
	/// Keys read from the saved "recentServer" preference that still exist in the current list,
	/// most recent first.
	/// </summary>
	public List<string> recentKeyList = new List<string>();
	/// <summary>
	/// Filled by GetServerList and read by IntiServerList; cleared at the start of each fetch.
	/// </summary>
	public List<ServerData> serverListForTest = new List<ServerData>();

	public GameObject serverSelectGroup;
	public ServerSelectButton serverSelectButtonPrefab;
	public Transform serverSelectRoot;
	public UILabel serverSelectLabel0;
	public UILabel serverSelectLabel1;
	/// <summary>
	/// Running downward distance, in steps of 50, from the root to the next free row.
	/// </summary>
	public float serverSelectRootOffset;

	public virtual void Awake()
	{
		singleTon=this;
	}
	
	public virtual IEnumerator Start ()
	{	
		if(GlobalOption.playerUdid == string.Empty)
		{
			yield return StartCoroutine(GlobalOption.singleTon.IntiUdid());
		}
		yield return StartCoroutine(GetServerList());
	}
	
	public virtual void Update ()
	{
	}

	public virtual IEnumerator GetServerList()
	{
		serverListForTest.Clear();
		WWWForm form = new WWWForm();
		form.AddField("v",GlobalOption.playerVersion);
		form.AddField("platform","UC");
		Hashtable headers = form.headers;
		byte[] rawData = form.data;
		headers["enctype"] = "multipart/form-data";
		
		// The language pack is loaded first, so the list's labels show its wording.
		Debug.Log ("临时的加载网络语言包逻辑");
		WWW w = new WWW(GlobalOption.loclangExt);
		yield return w;
		if(string.IsNullOrEmpty(w.error))
		{
			LocLang.singleTon.ImportDic(w.text, true);
		}
		else
		{
			//显示本地错误弹窗，重新连接
			Debug.LogError("加载临时语言包失败");
			PopupManager.SetCallBack(gameObject, "RetryServerList");//默认连不上主服务器再次发起的方法
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("StartGame_MasterServerError"), LocLang.GetLocString("_Retry"));
		}

		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallAsshole(LocLang.GetLocString("StartGame_GetServers"));
		w = new WWW(GlobalOption.masterServerAd + "sys/servers/",rawData,headers);
		yield return w;
		if(string.IsNullOrEmpty(w.error))
		{
			Hashtable hash = JSON.ParseJSON(w.text);
			foreach(DictionaryEntry de in hash)
			{
				// The top-level "v" entry is not a server, so it is skipped.
				if(!"v".Equals(de.Key))
				{
					ServerData newServerData = new ServerData();
					newServerData.Inti(de.Key as string, de.Value as Hashtable);
					serverListForTest.Add(newServerData);
				}
			}
			IntiServerList();
		}
		else
		{
			//显示本地错误弹窗，重新连接
			PopupManager.SetCallBack(gameObject, "RetryServerList");//默认连不上主服务器再次发起的方法
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("StartGame_MasterServerError"), LocLang.GetLocString("_Retry"));
		}

		PopupManager.CancelAsshole();
		PopupManager.CancelAsshole();
	}

	/// <summary>
	/// Popup callback: restarts the whole fetch, language pack included.
	/// </summary>
	public virtual void RetryServerList(string str)
	{
		StartCoroutine(GetServerList());
	}

	public virtual void IntiServerList()
	{
		if(serverListForTest.Count == 0)
		{
			PlayerData.singleTon.VersionSuck();
			return;
		}

		// Keys with null or empty names are dropped; a duplicate key keeps only the last
		// ServerData in serverDic. A retry lays the list out afresh.
		serverKeyList.Clear();
		serverDic.Clear();
		recentKeyList.Clear();
		serverSelectRootOffset = 0;
		// Buttons from a previous layout are destroyed so a retry does not stack duplicates.
		foreach(ServerSelectButton button in serverSelectRoot.GetComponentsInChildren<ServerSelectButton>())
		{
			Destroy(button.gameObject);
		}
		foreach(ServerData i in serverListForTest)
		{
			if(string.IsNullOrEmpty(i.key) == false)
			{
				serverKeyList.Add(i.key);
				serverDic[i.key] = i;
			}
		}
		// Sort then Reverse gives descending order, so keys "s1", "s3", "s2" are listed as "s3",
		// "s2", "s1".
		serverKeyList.Sort();
		serverKeyList.Reverse();

		string tempStr = PlayerPrefs.GetString("recentServer",string.Empty);
		// Saved keys no longer offered by the server are dropped, keeping the stored order.
		string[] tempStrs = Regex.Split(tempStr, "{next}", RegexOptions.IgnoreCase);
		for(int i=0;i<tempStrs.Length;i++)
		{
			if(string.IsNullOrEmpty(tempStrs[i]) == false)
			{
				if(serverKeyList.Contains(tempStrs[i]))
				{
					recentKeyList.Add(tempStrs[i]);
				}
			}
		}

		// The most recent server is preselected; with no history, the first key in descending
		// order is.
		if(recentKeyList.Count > 0)
		{
			SelectSeverData(serverDic[recentKeyList[0]]);
		}
		else
		{
			SelectSeverData(serverDic[serverKeyList[0]]);
		}

		ServerSelectButton temp = null;

		if(recentKeyList.Count > 0)
		{
			serverSelectLabel0.text = "----" + LocLang.GetLocString("StartGame_ServerRecent") + "----";
			serverSelectLabel0.gameObject.SetActive(true);
			serverSelectLabel0.transform.localPosition = serverSelectRoot.localPosition;
			// Three recent servers: the label takes offset 0, then buttons sit at y -50 left, -50
			// right and -100 left, and the odd count closes the half row, leaving the offset at
			// 150.
			serverSelectRootOffset += 50;
		
			for(int i=0;i<recentKeyList.Count;i++)
			{
				temp = (ServerSelectButton)Instantiate(serverSelectButtonPrefab);
				temp.Inti(serverDic[recentKeyList[i]]);
				
				temp.transform.parent = serverSelectRoot;
				temp.transform.localPosition = Vector3.zero;
				temp.transform.localScale = Vector3.one;
				temp.gameObject.SetActive(true);
				
				float tempF0 = temp.transform.localPosition.y - serverSelectRootOffset;
				Vector3 modifyPos0 = temp.transform.localPosition;
				modifyPos0.y = tempF0;
				temp.transform.localPosition = modifyPos0;
				
				// Even indexes go to the left column; each odd index finishes a row and moves the
				// offset down by 50.
				if(i % 2 == 0)
				{
					int tempF1 = -110;
					Vector3 modifyPos1 = temp.transform.localPosition;
					modifyPos1.x = tempF1;
					temp.transform.localPosition = modifyPos1;	//0位于左侧
				}
				else
				{
					int tempF1 = 110;
					Vector3 modifyPos1 = temp.transform.localPosition;
					modifyPos1.x = tempF1;
					temp.transform.localPosition = modifyPos1;
					serverSelectRootOffset += 50;	
				}
			}
			if(recentKeyList.Count % 2 == 1)
			{
				serverSelectRootOffset += 50;
			}
		}

		if(serverKeyList.Count > 0)
		{
			serverSelectLabel1.text = "----" + LocLang.GetLocString("StartGame_ServerList") + "----";
			serverSelectLabel1.gameObject.SetActive(true);
			serverSelectLabel1.transform.localPosition = serverSelectRoot.localPosition;
			// The second label sits below the recent block, e.g. 150 under the root after three
			// recent servers.
			float tempF0 = serverSelectLabel1.transform.localPosition.y - serverSelectRootOffset;
			Vector3 modifyPos0 = serverSelectLabel1.transform.localPosition;
			modifyPos0.y = tempF0;
			serverSelectLabel1.transform.localPosition = modifyPos0;
			serverSelectRootOffset += 50;
		
			for(int i=0;i<serverKeyList.Count;i++)
			{
				temp = (ServerSelectButton)Instantiate(serverSelectButtonPrefab);
				temp.Inti(serverDic[serverKeyList[i]]);
				
				temp.transform.parent = serverSelectRoot;
				temp.transform.localPosition = Vector3.zero;
				temp.transform.localScale = Vector3.one;
				temp.gameObject.SetActive(true);
				
				float tempF = temp.transform.localPosition.y - serverSelectRootOffset;
				Vector3 modifyPos = temp.transform.localPosition;
				modifyPos.y = tempF;
				temp.transform.localPosition = modifyPos;

				if(i % 2 == 0)
				{
					int tempF2 = -110;
					Vector3 modifyPos2 = temp.transform.localPosition;
					modifyPos2.x = tempF2;
					temp.transform.localPosition = modifyPos2;	//0位于左侧
				}
				else
				{
					int tempF2 = 110;
					Vector3 modifyPos2 = temp.transform.localPosition;
					modifyPos2.x = tempF2;
					temp.transform.localPosition = modifyPos2;
					serverSelectRootOffset += 50;
				}
			}
		}
	}

	public virtual void DisplayServerSelect()
	{
		serverSelectGroup.SetActive(true);
	}

	/// <summary>
	/// Hides the selection panel and points both service addresses at the chosen server's
	/// ipAddress.
	/// </summary>
	public virtual void SelectSeverData(ServerData data)
	{
		serverSelectGroup.SetActive(false);
		curServerData = data;
		GlobalOption.selectServer = data;

		//原本onCliCk的内容，由中转的方法发出
		GlobalOption.serviceAd = curServerData.ipAddress;
		GlobalOption.serviceSecAd = curServerData.ipAddress;
	}

	public virtual void SeverSelectedAndGameStart()
	{
		// Moves the chosen key to the front, so selecting "c" from "b", "a", "c" gives "c", "b",
		// "a".
		if(recentKeyList.Contains(curServerData.key))
		{
			recentKeyList.Remove(curServerData.key);
		}
		recentKeyList.Insert(0,curServerData.key);

		string tempStr = recentKeyList[0];
		// At most six keys are saved, joined by "{next}" as IntiServerList expects when reading
		// them back.
		for(int i=1;i<Mathf.Min(6,recentKeyList.Count);i++)
		{
			tempStr += "{next}" + recentKeyList[i];
		}
		PlayerPrefs.SetString("recentServer",tempStr);

		// chatAddress must be in host:port form; "host:9933" gives host "host" and port 9933.
		string[] tempStrs = Regex.Split(curServerData.chatAddress, ":", RegexOptions.IgnoreCase);
		SFSLobbyBinding.Init(tempStrs[0],int.Parse(tempStrs[1]));
	}
}
