/*
 * Shows two server-fetched report lists in a scrolling panel and sends a chosen report to its
 * scene. Open fetches data only while the camera is hidden, rebuilds one row per item of the page
 * picked by reportPage, resets scrolling and repositions the table. FetchData fills both lists
 * from the "sys" and "war" arrays. GotoScene hides the camera and loads the report's target scene,
 * with one scene name setting up a battle first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Hashtable = System.Collections.Hashtable;

public class ReportUIManager : MonoBehaviour {
	static public Hashtable msgDic = null;
	public Camera myCam;
	public int reportPage = 0;
	public Transform reportRoot;
	public UITable reportRootTable;
	public UIPanel reportPanel;
	public Vector3 reportPanelPosition;
	public ReportUIItem[] reportPrefabs;
	public List<ReportItem> systemReports = new List<ReportItem>();
	public List<ReportItem> battleReports = new List<ReportItem>();
	public bool test = false;
	public static ReportUIManager singleTon;
	// Use this for initialization
	public void Start () 
	{
		// The first instance to run Start keeps itself across scene loads; any later instance
		// destroys its own object.
		if(!singleTon) 
		{
			singleTon = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else if (singleTon!= this) Destroy(this.gameObject);
		
		// Captured once so Open can put the panel back at its starting scroll position.
		reportPanelPosition = reportPanel.transform.localPosition;
	}
	// Update is called once per frame
	public void Update () 
	{
		// Lets Open be triggered from the inspector; the flag is cleared so it runs once.
		if(test)
		{
			StartCoroutine(Open());
			test = false;
		}
	}
	public void OnEnable (){}
	public IEnumerator Open()
	{
		WarningManager.RemoveWarning("new_msg");
		// A visible camera means the window is already open, so a page switch reuses the cached
		// lists without a new request.
		if(!myCam.gameObject.activeSelf) yield return StartCoroutine(FetchData());
		// Destroy takes effect at the end of the frame, so the yield below lets the old rows go
		// before new ones are built and repositioned.
		foreach(Transform child in reportRoot)
		{
			Destroy(child.gameObject);
		}
		myCam.gameObject.SetActive(true);
		yield return null;
		
		List<ReportItem> reportItemList = null;
		// Page 0 shows system reports and any other value battle reports; reportPrefabs is indexed
		// by page, so it needs an entry for each page used.
		if(reportPage == 0) reportItemList = systemReports; else reportItemList = battleReports;
		
		for(int i = 0; i < reportItemList.Count; i++)
		{
			ReportUIItem newReportDisplayer = (ReportUIItem)Instantiate(reportPrefabs[reportPage]);
			newReportDisplayer.transform.parent = reportRoot;
			newReportDisplayer.Inti(reportItemList[i]);
			newReportDisplayer.gameObject.SetActive(true);
		}
		
		reportPanel.transform.localPosition = reportPanelPosition;
		
		// Clip center is zeroed in y, then in x, so the view matches the restored panel position.
		reportPanel.clipRange = new Vector4(reportPanel.clipRange.x, 0, reportPanel.clipRange.z, reportPanel.clipRange.w);
		reportPanel.clipRange = new Vector4(0, reportPanel.clipRange.y, reportPanel.clipRange.z, reportPanel.clipRange.w);
		
		reportRootTable.Reposition();
	}
	
	public void SelectPage(int page)
	{
		// Selecting the current page does nothing; otherwise Open rebuilds the rows without
		// refetching while visible.
		if(reportPage == page) return;
		reportPage = page;
		StartCoroutine(Open());
	}
	
	public IEnumerator GotoScene(ReportItem item)
	{
		string scene = item.gotoScene;
		// A null or empty target leaves the window open and does nothing.
		if(!string.IsNullOrEmpty(scene))
		{
			myCam.gameObject.SetActive(false);
			if(scene == "FuckSlaveholder")
			{
				// Battle energy is checked before the request; the server's reply sets the balance.
				if(PlayerData.singleTon.AddOrConsumeBattleEnergy((float)-GrabSlaveManager.fightBP))
				{
					// If the energy cannot be paid, the camera stays hidden and no scene loads.
					GlobalOption.gameMode = 22;
					FriendData myFd = new FriendData();
					GlobalOption.selectedFriend = myFd;
					// uidList needs at least two entries; the second is the opponent whose
					// equipment is requested.
					GlobalOption.setup1 = item.uidList[0] as string;
					GlobalOption.setup2 = item.uidList[1] as string;
					myFd.userID = item.uidList[1] as string;
					
					WWWForm form = new WWWForm();
					form.AddField("fid", myFd.userID);
					
					NetDataHash resultHash = new NetDataHash();
					yield return StartCoroutine(NetDatatransformer.singleTon.SendData("friend/equip/", form, resultHash, true));
					// On an invalid reply nothing more happens and the camera stays hidden.
					if(resultHash.isValid)
					{
						myFd.SetBattleData(resultHash.hash["tanks"] as Hashtable, resultHash.hash["formation"] as string, resultHash.hash);
						StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
					}
				}
			}
			else if(scene.Contains("-"))
			{
				// "Arena-3" gives scene "Arena" and key code "3"; parts after the second are
				// ignored.
				string[] strs = Regex.Split(scene, "-", RegexOptions.IgnoreCase);
				NGUITapAndGoToAnotherScene.sceneKeyCode = strs[1];
				StartCoroutine(ApplicationLoader.singleTon.LoadLevel(strs[0]));
			}
			else StartCoroutine(ApplicationLoader.singleTon.LoadLevel(scene));
		}
	}
	
	public IEnumerator FetchData()
	{
		WWWForm form =  new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/read/msg/", form, resultHash, true));
		if(resultHash.isValid)
		{
			// Lists are cleared only on a valid reply, so a failed request keeps the previous
			// reports.
			systemReports.Clear();
			battleReports.Clear();
			ReportItem newItem = null;
			// Indexes count down from 99999 across both lists; two sys items then one war item get
			// 99999, 99998, 99997, and invalid items still use up an index.
			int totalIndex = 99999;
			if(resultHash.hash.ContainsKey("sys"))
			{
				UnityScript.Lang.Array msgs = resultHash.hash["sys"] as UnityScript.Lang.Array;
				foreach(UnityScript.Lang.Array ary in msgs)
				{
					newItem = new ReportItem();
					newItem.Inti(ary);
					
					newItem.index = totalIndex;
					totalIndex--;
					
					if(newItem.isValid) systemReports.Add(newItem);
				}
			}
			
			if(resultHash.hash.ContainsKey("war"))
			{
				UnityScript.Lang.Array msgs = resultHash.hash["war"] as UnityScript.Lang.Array;
				foreach(UnityScript.Lang.Array ary in msgs)
				{
					newItem = new ReportItem();
					newItem.Inti(ary);
					
					newItem.index = totalIndex;
					totalIndex--;
					
					if(newItem.isValid) battleReports.Add(newItem);
				}
			}
		}
	}
}
