/*
 * Runs the PvP screen. DealPvpList rebuilds the opponent list from FriendManager's enemies plus
 * one row for the player. TapPvpApply charges battle energy, fetches the chosen enemy's battle
 * data and loads MainGame, or offers a cooldown reset while pvpCd is positive. PlayerTapRankList
 * fills topRankDatas, which RefleahRankDisplayer pages across rankDisplayers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[System.Serializable]
public class PvpManager : MonoBehaviour 
{
    /// <summary>
    /// Each text holds an English and a Chinese part separated by "{l}".
    /// </summary>
    public static string CSMyRank = "Your Rank: {l}您的天梯排名: ";
    public static string CSMyElo = "Your Elo Score: {l}您的天梯积分: ";

    /// <summary>
    /// {num} sits in both parts and is replaced with clearCdCost in TryToCleanCd.
    /// </summary>
    public static string CSClearCD = "Do you want to clean your PVP watting time with {num} gems?{l}您希望重置对战冷却吗?\n花费  {num}金条";
    public static string CSNoCD = "No need to clean.{l}无需重置。";
    public static string CSYes = "Yes{l}是";
    public static string CSNo = "No{l}否";
	
	// Use this for initialization
	void Start () 
	{
		singleTon = this;
		// Saved so DealPvpList can return the scrolled panel to its start.
		this.PvpPanelPosition = this.PvpPanel.transform.localPosition;
		this.StartCoroutine(this.DealPvpList());
	}
	
		public virtual IEnumerator DealPvpList()
	{
		yield return null;
		PvpDisplayer _pvpDisplay = null;
		
		foreach (Transform child in this.PvpRoot) {
			UnityEngine.Object.Destroy(child.gameObject);
		}

		// Waits until newResultFriendList is refreshed before the loop reads it.
		yield return this.StartCoroutine(FriendManager.singleTon.GetEnemysNew());

		for( this.i = 0; this.i < FriendManager.singleTon.newResultFriendList.Count; this.i++ ) {
			_pvpDisplay = (PvpDisplayer)GameObject.Instantiate(this.PvpPrefab);
			_pvpDisplay.transform.parent = this.PvpRoot;
			_pvpDisplay.Inti(FriendManager.singleTon.newResultFriendList[this.i]);
			_pvpDisplay.gameObject.SetActive(true);
		}
		
		_pvpDisplay = (PvpDisplayer)GameObject.Instantiate(this.PvpPrefabSelf);
		_pvpDisplay.transform.parent = this.PvpRoot;
		_pvpDisplay.IntiSelf();
		_pvpDisplay.gameObject.SetActive(true);
		
		this.PvpPanel.transform.localPosition = this.PvpPanelPosition;
		// clipRange returns a Vector4 copy, so each edit is written back; zeroing x and y with the
		// restored position scrolls the list back to its start.
		Vector4 clip = this.PvpPanel.clipRange;
		clip.y = 0;
		this.PvpPanel.clipRange = clip;
		clip = this.PvpPanel.clipRange;
		clip.x = 0;
		this.PvpPanel.clipRange = clip;
		this.PvpRootTable.Reposition();
	}

		public virtual IEnumerator TapPvpApply(FriendData fd)
	{
		if (Timer.singleTon.pvpCd <= 0) {
			// Energy is taken before the request, and a false result stops the attempt.
			if (PlayerData.singleTon.AddOrConsumeBattleEnergy(-pvpFuelCost)) {

				// These globals are set before the request and stay set if the response is
				// invalid.
				GlobalOption.gameMode = 1;

				GlobalOption.selectedFriend = fd;

				var form = new WWWForm();
				form.AddField("eid", fd.userID);
				
				var resultHash = new NetDataHash();
				yield return this.StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/preprocess1/", form, resultHash, true));
				
				if (resultHash.isValid) {
					// Reads the "enemy" table's "tanks" table and "formation" string; an invalid
					// response skips this and the level load.
					fd.SetBattleData((resultHash.hash["enemy"] as System.Collections.Hashtable)["tanks"] as System.Collections.Hashtable, (resultHash.hash["enemy"] as System.Collections.Hashtable)["formation"] as string, resultHash.hash["enemy"] as System.Collections.Hashtable);

					this.StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
				}
			}
		} else {
			this.TryToCleanCd();
		}
	}

		public virtual void PlayerTapPurchase()
	{
		this.StartCoroutine(Timer.singleTon.TryBuyingPvpCount());
	}

		public virtual IEnumerator PlayerTapRankList()
	{
		var form = new WWWForm();
		var resultHash = new NetDataHash();
		yield return this.StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/rank/list/", form, resultHash, true));

		if (resultHash.isValid) {
			try {
				// Appending "" turns the value, null included, into a string; a failed TryParse
				// writes 0 into the PlayerData field.
				System.Int32.TryParse((resultHash.hash["own"] as System.Collections.Hashtable)["rank"] + "", out PlayerData.singleTon.playerPvpLader);
				System.Int32.TryParse((resultHash.hash["own"] as System.Collections.Hashtable)["elo"] + "", out PlayerData.singleTon.playerPvpScore);

				var rankArray = resultHash.hash["rank_list"] as UnityScript.Lang.Array;

				RankData newRank = null;
				this.topRankDatas.Clear();
				for( this.i = 0; this.i < rankArray.length; this.i++ ) {
					newRank = new RankData();
					newRank.Inti(rankArray[this.i] as System.Collections.Hashtable, this.i);
					this.topRankDatas.Add(newRank);
				}
				
				this.curPage = 0;
				
				this.myRankLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSMyRank) + PlayerData.singleTon.playerPvpLader + "\n";
				this.myRankLabel.text += GlobalFormulaForEquipSystem.GetACutFormString(CSMyElo) + PlayerData.singleTon.playerPvpScore;
				
				this.rankRoot.SetActive(true);
				this.RefleahRankDisplayer();
			} catch (Exception) {
				PlayerData.singleTon.NetSuck();
			}
		}
	}

		public virtual void RefleahRankDisplayer()
	{
		this.pageIndexLabel.text = "" + (this.curPage + 1);

		for( this.i = 0; this.i < this.rankDisplayers.Length; this.i++ ) {
			// Slot i shows entry curPage*slots+i: with 5 slots, curPage 1 and 8 entries, slots 0–2
			// show entries 5–7 and slots 3–4 hide.
			if (this.rankDisplayers.Length * this.curPage + this.i < this.topRankDatas.Count) {
				this.rankDisplayers[this.i].gameObject.SetActive(true);
				this.rankDisplayers[this.i].Inti(this.topRankDatas[this.rankDisplayers.Length * this.curPage + this.i]);
			} else {
				this.rankDisplayers[this.i].gameObject.SetActive(false);
			}
		}
	}

		public virtual void RankPageAdd()
	{
		// Advances only if the next page's first entry exists: with 5 slots and 10 entries,
		// curPage 1 stays since 5×2 is not below 10.
		if (this.rankDisplayers.Length * (this.curPage + 1) < this.topRankDatas.Count) {
			this.curPage++;
			this.RefleahRankDisplayer();
		}
	}

		public virtual void RankPageDec()
	{
		if (this.curPage > 0) {
			this.curPage--;
			this.RefleahRankDisplayer();
		}
	}

		public virtual void CloseBattleRank()
	{
		this.rankRoot.SetActive(false);
	}

		public virtual void TryToCleanCd()
	{
		if (Timer.singleTon.pvpCd <= 0) {
			PopupManager.SetCallBack(null, "");
			PopupManager.CallPopupOneButton("", GlobalFormulaForEquipSystem.GetACutFormString(CSNoCD), "OK");
		} else {
			// Registers this GameObject and the name "ConfirmCleanCd" as the popup's callback.
			PopupManager.SetCallBack(this.gameObject, "ConfirmCleanCd");
			PopupManager.CallPopupTwoButtons("", GlobalFormulaForEquipSystem.GetACutFormString(CSClearCD).Replace("{num}", "" + PvpManager.clearCdCost), GlobalFormulaForEquipSystem.GetACutFormString(CSYes, "{l}", GlobalOption.langIndex), GlobalFormulaForEquipSystem.GetACutFormString(CSNo, "{l}", GlobalOption.langIndex));
		}
	}

		public virtual IEnumerator ConfirmCleanCd(string str)
	{
		// Any reply other than the localized Yes label, No included, does nothing.
		if (str == GlobalFormulaForEquipSystem.GetACutFormString(CSYes, "{l}", GlobalOption.langIndex)) {
			// Gems are taken before the request; pvpCd is zeroed only on a valid reply.
			if (PlayerData.singleTon.AddOrConsumeGem(-PvpManager.clearCdCost)) {
				var form = new WWWForm();
				var resultHash = new NetDataHash();
				yield return this.StartCoroutine(NetDatatransformer.singleTon.SendData("pvp/clear_cd/", form, resultHash, true));
				if (resultHash.isValid) {
					Timer.singleTon.pvpCd = 0;
				}
			}
		}
	}
			public static PvpManager singleTon;
			public static int clearCdCost;
			public static int pvpFuelCost;
			public Transform PvpRoot;
			public UITable PvpRootTable;
			public UIPanel PvpPanel;
			public Vector3 PvpPanelPosition;
			public PvpDisplayer PvpPrefab;
			public PvpDisplayer PvpPrefabSelf;
			public int myRank = 0;
			public int myElo = 0;
			public int curPage = 0;
			public GameObject rankRoot;
			public PvpRankDisplayer[] rankDisplayers;
			public UILabel myRankLabel;
			public UILabel pageIndexLabel;
			public List<RankData> topRankDatas;
			/// <summary>
			/// Loop counter shared by three methods; this holds because none of their loops yields
			/// mid-iteration.
			/// </summary>
			private int i = 0;
	public PvpManager()
	{
		this.topRankDatas = new System.Collections.Generic.List<RankData>();
	}
}
