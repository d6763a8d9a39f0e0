/*
 * Swaps between the qinLue window and the friend list window, and fills that list from the server.
 * mySelection stores the id, switches the windows and starts seizeFriend. That coroutine requests
 * "occupy/get_slave_list/", turns the reply into FriendData, then runs DealSlaveList to rebuild
 * the rows. Awake publishes the instance statically for other scripts.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using System.Collections.Generic;

[System.Serializable]
public class selectMessage : MonoBehaviour {
	
	public GameObject qinLueWindow;
	public GameObject friendListWindow;
	
	public int selectid;
	
	public List<FriendData> Datas;
	public Vector3 PvpPanelPosition;
	public Transform PvpRoot;
	public UITable PvpRootTable;
	public UIPanel PvpPanel;
	public friendListDisplayer PvpPrefab;
	public FriendData myFd;
	[System.NonSerialized]
	public  static selectMessage mySelectMessage ;  
	public virtual void  Awake (){
		mySelectMessage = this;
	}

	public virtual void  Start (){
		// The starting panel position is stored so each rebuild can scroll the list back to it.
		PvpPanelPosition = PvpPanel.transform.localPosition;
		
	}


	
	public virtual void  Update (){
			
	}
	
	public virtual IEnumerator  seizeFriend (){
		
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine_Auto( NetDatatransformer.singleTon.SendData( "occupy/get_slave_list/", form, resultHash, true ) );
		
		if(resultHash.isValid){
			Debug.Log(resultHash.rawData);
			// Datas is replaced only on a valid reply; DealSlaveList reads it afterwards.
			Datas = FriendManager.singleTon.HashToFriendsNew(resultHash.hash);
			StartCoroutine_Auto (DealSlaveList ());
			Debug.Log(resultHash.rawData);
		}
	}
	
		public virtual IEnumerator  DealSlaveList (){
		
		// Waits one frame before clearing and rebuilding the rows.
		yield return null;
		
		friendListDisplayer   newPvpDisplay = null;
		foreach(Transform child in PvpRoot){
			Destroy(child.gameObject);
		}
		foreach(FriendData Data in Datas){
			newPvpDisplay = (friendListDisplayer)(Instantiate(PvpPrefab));
			
			newPvpDisplay.transform.parent = PvpRoot;
			newPvpDisplay.Inti(Data);
			
			newPvpDisplay.gameObject.SetActive(true);
		}
		// The panel position and clip offset are reset together so the new list appears scrolled
		// back to its start.
		PvpPanel.transform.localPosition = PvpPanelPosition;
		Vector4 clipRange = PvpPanel.clipRange;
		clipRange.y = 0;
		clipRange.x = 0;
		PvpPanel.clipRange = clipRange;
		
		
		// Reposition lays the freshly added rows out in the table.
		PvpRootTable.Reposition();
	}
	
	public virtual void  mySelection ( int id  ){
		
		qinLueWindow.SetActive(false);
		friendListWindow.SetActive(true);
		selectid=id;
		
		StartCoroutine_Auto (seizeFriend());
	}
	
	public virtual void  friendListBackToQinLue (){
		
		qinLueWindow.SetActive(true);
		friendListWindow.SetActive(false);
	}
}
