/*
 * Keeps the player's social lists for a Unity game: friends, pending inviters, strangers, a merged
 * ally pool and opponent lists. Each list is filled by a coroutine that posts a WWWForm through
 * NetDatatransformer.singleTon.SendData and turns the reply into FriendData objects with
 * HashToFriendsNew. Callers must run these coroutines to completion and only then read the public
 * fields. newResultFriendList, newResultValid and newResultReward are shared output slots that
 * GetHelpersNew, GetEnemysNew and GetEventEnemysNew overwrite in turn. Friend actions report
 * through the static lastOpSuc flag and on-screen pop-ups, and one instance survives scene loads
 * through the static singleTon.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class FriendManager : MonoBehaviour {
	public static FriendManager singleTon;
	/// <summary>
	/// Starts true. The action coroutines set it true on a valid reply and false when the target id
	/// is the player's own. Remove, accept and refuse also set it false on an invalid reply, while
	/// SendInvite leaves it unchanged in that case.
	/// </summary>
	public static bool lastOpSuc = true;
	public static bool newFriendInvite;
	
	public List<FriendData> friendList = new List<FriendData>();
	public List<FriendData> inviterList = new List<FriendData>();
	public List<FriendData> allieStrangerList = new List<FriendData>();
	public List<FriendData> enemyStrangerList = new List<FriendData>();
	/// <summary>
	/// Ally pool rebuilt from scratch by each RefleshAllieFriends run, from the tutorial list, the
	/// local test list, or friends plus strangers.
	/// </summary>
	public List<FriendData> allAllieFriend = new List<FriendData>();
	/// <summary>
	/// Entries stay here while UseAFriend waits, and RefleshAllieFriends leaves out any ally whose
	/// userID matches one of them.
	/// </summary>
	public List<FriendData> recentUsedFriend = new List<FriendData>();
	public List<FriendData> localTestFriend = new List<FriendData>();
	public List<FriendData> turtFriend = new List<FriendData>();
	
	/// <summary>
	/// Time of the last helper fetch; GetHelpersNew compares it with DateTime.Now to decide whether
	/// helpersCache is still usable.
	/// </summary>
	public DateTime   lastFriendsTime;
	public List<FriendData> helpersCache = new List<FriendData>();
	public bool		newResultValid;
	public List<FriendData> newResultFriendList = new List<FriendData>();
	public Hashtable newResultReward; //used for pvp reward
	
	void  Awake (){
		// The first instance claims singleTon and persists across scenes; any later copy created
		// by a scene load destroys its own GameObject.
		if (!singleTon)
		{
			singleTon = this;
			DontDestroyOnLoad (gameObject);
		}
		else if (singleTon != this)
			Destroy (gameObject);
	}
	
	//----get Data from Server-----
	
	public IEnumerator GetFriends (){
		// The offline check comes before Clear, so with forceOL off the list keeps whatever it
		// held before.
		if (!GlobalOption.forceOL)
			yield break;
		this.friendList.Clear ();
		WWWForm form = new WWWForm ();
		NetDataHash resultHash = new NetDataHash ();
		yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("friend/friend_list/", form, resultHash, true));

		if (resultHash.isValid) {
			this.friendList = HashToFriendsNew (resultHash.hash);
		}
	}

	public IEnumerator GetInvitersList (){
		if (!GlobalOption.forceOL)
			yield break;
		this.inviterList.Clear ();
		WWWForm form = new WWWForm ();
		NetDataHash resultHash = new NetDataHash ();
		yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("friend/apply_list/", form, resultHash, true));
		
		if (resultHash.isValid) {
			this.inviterList = HashToFriendsNew (resultHash.hash);
		}
	}

	public IEnumerator GetStrangerList (int count, int levelRange){
		if (!GlobalOption.forceOL)
			yield break;
		this.allieStrangerList.Clear ();
		this.enemyStrangerList.Clear ();
		WWWForm form = new WWWForm ();
		NetDataHash resultHash = new NetDataHash ();
		yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("friend/stranger_list/", form, resultHash, true));

		if (resultHash.isValid) {
			this.allieStrangerList = HashToFriendsNew (resultHash.hash);
			// Both stranger lists end up with the same entries from one stranger_list reply.
			this.enemyStrangerList.AddRange (this.allieStrangerList);
		}
	}
	
	//-------------------------------Actions------------------------
	public IEnumerator SendInvite (FriendData fd){
		yield return StartCoroutine (this.SendInvite (fd.userID));
	}

	public IEnumerator SendInvite (string id)
	{
		// Targeting the player's own id shows the invalid-id popup, sets lastOpSuc false and sends
		// nothing.
		if (id == PlayerData.singleTon.playerId) {
			PopupManager.SetCallBack (null, string.Empty);
			PopupManager.CallPopupOneButton (string.Empty, LocLang.GetLocString ("Friend_InvateIdInvalid"), "OK");
			lastOpSuc = false;
			yield break;
		}
		
		// Sending an invite empties both stranger lists, so they must be fetched again before they
		// are shown.
		this.allieStrangerList.Clear ();
		this.enemyStrangerList.Clear ();
		WWWForm form = new WWWForm ();
		NetDataHash resultHash = new NetDataHash ();
		form.AddField ("fid", id);
		yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("friend/apply/", form, resultHash, true));

		if (resultHash.isValid) {
			lastOpSuc = true;
			StaticUIManager.singleTon.AddAPopUpString (LocLang.GetLocString ("Friend_InviteSuc"));
		}
	}
	
	public void SendRemove (FriendData fd)
	{
		// Starts the coroutine without returning it, so the caller cannot wait for the result; it
		// must read lastOpSuc later.
		this.StartCoroutine (this.SendRemove (fd.userID));
	}

	public IEnumerator SendRemove (string id)
	{
		if (id == PlayerData.singleTon.playerId) {
			PopupManager.SetCallBack (null, string.Empty);
			PopupManager.CallPopupOneButton (string.Empty, LocLang.GetLocString ("Friend_InvateIdInvalid"), "OK");
			lastOpSuc = false;
			yield break;
		}
		
		WWWForm form = new WWWForm ();
		NetDataHash resultHash = new NetDataHash ();
		form.AddField ("fid", id);
		yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("friend/delete/", form, resultHash, true));

		if (resultHash.isValid) {
			lastOpSuc = true;
			StaticUIManager.singleTon.AddAPopUpString (LocLang.GetLocString ("Friend_RemoveSuc"));
		} else {
			lastOpSuc = false;
			StaticUIManager.singleTon.AddAPopUpString (LocLang.GetLocString ("Friend_RemoveFailed"));
		}
	}

	public void SendApply (FriendData fd)
	{
		this.StartCoroutine (this.SendApply (fd.userID));
	}

	public IEnumerator SendApply (string id)
	{
		if (id == PlayerData.singleTon.playerId) {
			PopupManager.SetCallBack (null, string.Empty);
			PopupManager.CallPopupOneButton (string.Empty, LocLang.GetLocString ("Friend_InvateIdInvalid"), "OK");
			lastOpSuc = false;
			yield break;
		}
		
		WWWForm form = new WWWForm ();
		NetDataHash resultHash = new NetDataHash ();
		form.AddField ("fid", id);
		yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("friend/accept/", form, resultHash, true));
		
		if (resultHash.isValid) {
			lastOpSuc = true;
			StaticUIManager.singleTon.AddAPopUpString (LocLang.GetLocString ("Friend_InviteSuc"));
		} else {
			lastOpSuc = false;
			StaticUIManager.singleTon.AddAPopUpString (LocLang.GetLocString ("Friend_InviteFailed"));
		}
	}

	public IEnumerator SendRefuse (string id)
	{
		WWWForm form = new WWWForm ();
		NetDataHash resultHash = new NetDataHash ();
		form.AddField ("fid", id);
		yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("friend/refused/", form, resultHash, true));
		
		if (resultHash.isValid) {
			lastOpSuc = true;
			StaticUIManager.singleTon.AddAPopUpString (LocLang.GetLocString ("Friend_InviteSuc"));
		} else
			lastOpSuc = false;
	}
	
	public IEnumerator UseAFriend (FriendData fd)
	{
		this.recentUsedFriend.Add (fd);
		// The friend stays in recentUsedFriend for the wait given to Timer.WaitForRealSeconds with
		// 1800, then is removed.
		yield return StartCoroutine (Timer.singleTon.WaitForRealSeconds (1800));
		// Remove matches this exact object, while RefleshAllieFriends filters by userID.
		this.recentUsedFriend.Remove (fd);
	}
	
	public IEnumerator RefleshAllieFriends ()
	{
		// During these two tutorial steps the pool is the fixed turtFriend list, and its first
		// entry is renamed and set to the player's side.
		if (TurtManager.singleTon.GetCurProgress () == "FirstBattle_4" || TurtManager.singleTon.GetCurProgress () == "SecondBattle_5") {
			this.allAllieFriend.Clear ();
			this.allAllieFriend.AddRange (this.turtFriend);
			if (this.allAllieFriend.Count >= 1) {
				this.allAllieFriend [0].nickName =
					GlobalFormulaForEquipSystem.GetACutFormString ("Random Army{l}盟军", "{l}", GlobalOption.langIndex);
				this.allAllieFriend [0].faction = PlayerData.singleTon.playerSide;
			}
			yield break;
		}

		// Offline play uses localTestFriend and never contacts the server.
		if (!GlobalOption.forceOL)
		{
			this.allAllieFriend.Clear ();
			this.allAllieFriend.AddRange (this.localTestFriend);	
			yield break;
		}

		PopupManager.CallAsshole (string.Empty);
		// Friends are fetched first and strangers second, and both must finish before the merge
		// below reads them.
		yield return StartCoroutine (this.GetFriends ());
		yield return StartCoroutine (this.GetStrangerList (15, 10));
		PopupManager.CancelAsshole ();

		this.allAllieFriend.Clear ();
		this.allAllieFriend.AddRange (this.friendList);
		this.allAllieFriend.AddRange (this.allieStrangerList);
		
		if (this.allAllieFriend.Count > 0 && this.recentUsedFriend.Count > 0) {
			// The loop walks backwards so RemoveAt does not shift unvisited items. Example: pool
			// [A,B,C] with B recently used gives i=2 keep C, i=1 remove B, i=0 keep A, leaving
			// [A,C].
			for (var i = this.allAllieFriend.Count - 1; i >= 0; i--) {
				for (var j = 0; j < this.recentUsedFriend.Count; j++)
					if (this.recentUsedFriend [j].userID == this.allAllieFriend [i].userID) {
						this.allAllieFriend.RemoveAt (i);
						break;
					}
			}
		}
	}
	
	//---new methods, last two does not use a cache, the first one uses a cache
	//--------------------------------Get Results For Friend UI------------------------
	public IEnumerator GetHelpersNew ()
	{
		//1st, we see its cached already
		TimeSpan ts = new TimeSpan ();   
		ts = DateTime.Now - this.lastFriendsTime;

		// The cache is reused only when it holds at least 3 helpers, is no more than 5 minutes old
		// and the player is above level 1. A 4-helper fetch read again after 4 minutes is served
		// from the cache, but after 6 minutes it is fetched again.
		if (this.helpersCache.Count >= 3 && ts.TotalMinutes <= 5 && PlayerData.singleTon.playerLevel > 1) {
			//if so, just return the cache, no work need to do
			this.newResultFriendList = this.helpersCache;
			yield break;
		}

		this.newResultFriendList.Clear ();
		
		//2nd, if nto cached, request from server
		WWWForm form = new WWWForm ();
		NetDataHash resultHash = new NetDataHash ();

		// Level 1 players get helpers from the npc endpoint, and because of the level check above
		// they never hit the cache.
		if (PlayerData.singleTon.playerLevel < 2)
			yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("friend/npc/", form, resultHash, true));
		else
			yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("friend/helper_list/", form, resultHash, true));

		this.newResultValid = resultHash.isValid;

		if (this.newResultValid) {
			this.newResultFriendList = HashToFriendsNew (resultHash.hash);
		}

		//TurtBattle trick, mark the first helper as the tutorial friend
		if (TurtManager.singleTon.GetCurProgress () == "FirstBattle_4" || TurtManager.singleTon.GetCurProgress () == "SecondBattle_5") {
			// In the tutorial steps the first helper is renamed, put on the player's side and
			// flagged as isTurtFriend.
			if (this.newResultFriendList.Count >= 1) {
				this.newResultFriendList [0].nickName =
					GlobalFormulaForEquipSystem.GetACutFormString ("Random Army{l}盟军", "{l}", GlobalOption.langIndex);
				this.newResultFriendList [0].faction = PlayerData.singleTon.playerSide;
				this.newResultFriendList [0].isTurtFriend = true;
			}
		}
		
		//3rd, Save the cache
		this.lastFriendsTime = DateTime.Now;
		// The cache and timestamp are refreshed even after an invalid reply. The resulting empty
		// cache has fewer than 3 entries, so the next call fetches again.
		this.helpersCache.Clear ();
		this.helpersCache.AddRange (this.newResultFriendList);
	}
	
	//--------------------------------Get Results For Quick Battle Button------------------------
	public IEnumerator GetEnemysNew ()
	{
		//1st, request from server
		this.newResultFriendList.Clear ();
		WWWForm form = new WWWForm ();
		NetDataHash resultHash = new NetDataHash ();
		yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("pvp/defier/list/", form, resultHash, true));
		
		//2nd, turn the return data into list
		this.newResultValid = resultHash.isValid;
		if (this.newResultValid) {
			// This reply nests its data: opponents under "defier_list" and the reward table under
			// "elo_award". On an invalid reply newResultReward keeps its earlier value.
			this.newResultFriendList = HashToFriendsNew (resultHash.hash [ "defier_list" ] as Hashtable);
			this.newResultReward = resultHash.hash [ "elo_award" ] as Hashtable;
		}
		
	}
	
	//--------------------------------Get Results For Event Battle Button------------------------
	public IEnumerator GetEventEnemysNew (string eventId)
	{
		this.newResultFriendList.Clear ();
		WWWForm form = new WWWForm ();
		NetDataHash resultHash = new NetDataHash ();
		form.AddField ("actv_id", eventId);
		
		// The same actv_id form goes to the defier list for "pvp" events and to the robot list for
		// every other event type.
		if ( PlayerData.singleTon.curEventType == "pvp")
			yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("pvp/actv/defier_list/", form, resultHash, true));
		else
			yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("pvp/actv/pvp_robot_list/", form, resultHash, true));

		this.newResultValid = resultHash.isValid;
		if (this.newResultValid) {
			this.newResultFriendList = HashToFriendsNew (resultHash.hash);
		}
	}

	//use: turn a hash into a list of fried class format is {id1 : friendData , id2 : friendData...}
	public List<FriendData> HashToFriendsNew (Hashtable hash)
	{
		List<FriendData> rList = new List<FriendData> ();
		// Expects {id: playerHash, ...}. Entries whose value is not a Hashtable are skipped, and
		// each kept key becomes the FriendData id.
		foreach (DictionaryEntry fd in hash) {
			if (fd.Value.GetType () != typeof(Hashtable))
				continue;
			FriendData temp = new FriendData ();
			temp.ImportFriendDataNew (fd.Key as string, fd.Value as Hashtable);
			rList.Add (temp);
		}
		return rList;
	}
	
	//use: turn one player's hash, its id under "uid", into the friend class
	public FriendData HashToFriend (Hashtable hash)
	{
		FriendData temp = new FriendData ();
		// Unlike HashToFriendsNew, the id is read from the player's own "uid" field.
		temp.ImportFriendDataNew (hash ["uid"] as string, hash);
		return temp;
	}

	public void  RemoveFriendFromCache ( FriendData fd )
	{
		// Drops the object from helpersCache only; other lists that hold it are not changed.
		this.helpersCache.Remove (fd);
	}

	public void  Main (){
	
	}
}
