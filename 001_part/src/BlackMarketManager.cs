/*
 * Runs the shop's equipment draws: a draw is checked against the player's money or gems, sent to
 * the server, and the returned items are revealed while the normal shop UI is hidden. BuildAEquip
 * and BuildALimitTimeEquip fill newEqArray and set lastBuy and youCanContinue, then
 * GotoAnimationStaff(true) swaps UIStaff for animationStaff. ReturnFromAnim swaps back and reloads
 * the limited-time offers through RefleshPlayerShop. While the reveal is showing, Update reads
 * youCanContinue and lastBuy every frame to choose which buttons appear. Awake stores the static
 * singleTon and the starting positions that later resets go back to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BlackMarketManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; buttons such as BuildEqButton reach the manager only through it.
	/// </summary>
	[System.NonSerialized] public static BlackMarketManager singleTon;
	public List<EquipInstance> newEqArray = new List<EquipInstance>();
	public EquipInstance newEq;

	public GameObject[] UIStaff;
	public GameObject[] animationStaff;

	public GameObject oneCreatGroup;
	public GameObject mutiCreatGroup;

	public CreatDisplayer oneCreatDisplayer;
	public CreatDisplayer[] mutiCreatDisplayer;

	/// <summary>
	/// Set to 1 or 9 by a standard draw. Update shows buy-more and return only at zero, and
	/// ReturnFromAnim refuses to leave while it is above zero.
	/// </summary>
	public float youCanContinue;
	/// <summary>
	/// Level index of the last standard draw, or -1 after a limited-time draw; BuyAgain repeats it.
	/// </summary>
	public int lastBuy;

	public GameObject buyMoreButton;
	public GameObject returnButton;
	public GameObject openAllButton;
	public float returnButtonPosX;

	public bool purchaseNeedManualOpen;

	/// <summary>
	/// Indexed by the draw level passed to BuildAEquip.
	/// </summary>
	[System.NonSerialized] public static int[] equipPrice = new int[5];
	/// <summary>
	/// Multiplier used only for level 3 while its first draw remains, e.g. price 100 becomes
	/// (int)(-100 * 0.5) = -50 gems.
	/// </summary>
	[System.NonSerialized] public static float[] equipFirstDrawCut = new [] {1.0f, 1.0f, 0.0f, 0.5f, 1.0f};
	/// <summary>
	/// Remaining first-draw counts per level; they are lowered only after a valid server reply.
	/// </summary>
	[System.NonSerialized] public static int[] equipHaveFirstDraw = new [] {0, 0, 0, 0, 1};

	public ParticleEmitter sparkEmiter;

	public Transform buyItemRoot;
	public UITable buyItemRootTable;

	public UIPanel buyItemPanel;
	public Vector3 buyItemPanelPosition;

	public LimitTimeBuildEquipButton buyItemPrefab;

	public virtual void  Awake ()
	{
		singleTon = this;
		// Saved so RefleshPlayerShop can scroll the offer panel back to its start.
		buyItemPanelPosition = buyItemPanel.transform.localPosition;
		returnButtonPosX = returnButton.transform.localPosition.x;
		StartCoroutine(RefleshPlayerShop());
	}

	public virtual void  Update ()
	{
		if (animationStaff[0].activeSelf) {
			buyMoreButton.SetActive(this.youCanContinue == 0 && this.lastBuy != -1);
			returnButton.SetActive(this.youCanContinue == 0);
			openAllButton.SetActive(this.youCanContinue > 1 && purchaseNeedManualOpen);

			// With no repeatable draw the buy-more button stays hidden, so the return button moves
			// to x = 0; otherwise it goes back to its saved x.
			if (this.lastBuy != -1) {
				Vector3 position = returnButton.transform.localPosition;
				position.x = returnButtonPosX;
				returnButton.transform.localPosition = position;
			}
			else {
				Vector3 position = returnButton.transform.localPosition;
				position.x = 0;
				returnButton.transform.localPosition = position;
			}
		}
	}

	/// <summary>
	/// Levels 0 and 1 check money for 1 or 9 items, and levels 2 and 3 check gems for 1 or 9; any
	/// other index leaves buySign null, so nothing is sent.
	/// </summary>
	public IEnumerator  BuildAEquip (int levelIndex)
	{
		this.lastBuy = levelIndex;
		newEqArray.Clear();
		newEq = null;
		string buySign = null;
		if ((levelIndex == 0)) {
			if (PlayerData.singleTon.AddOrConsumeMoney((- equipPrice[0]))) {
				buySign = "money";
				purchaseNeedManualOpen = false;
				youCanContinue = 1;
			}
		}
		else {
			if ((levelIndex == 1)) {
				if (PlayerData.singleTon.AddOrConsumeMoney((- equipPrice[1]))) {
					buySign = "money9";
					purchaseNeedManualOpen = false;
					youCanContinue = 9;
				}
			}
			else {
				if ((levelIndex == 2)) {
					// The single gem draw needs no gem check during the two tutorial steps, while
					// a first draw remains, or when freegacha is zero or below.
					if (((TurtManager.singleTon.GetCurProgress() == "BlackMarket_3") || ((TurtManager.singleTon.GetCurProgress() == "BlackMarket_3.5") || ((BlackMarketManager.equipHaveFirstDraw[2] != 0) || (!(Timer.singleTon.freegacha > 0)))))) {
						buySign = "gem";
						purchaseNeedManualOpen = false;
						youCanContinue = 1;
					}
					else {
						if (PlayerData.singleTon.AddOrConsumeGem((- equipPrice[2]))) {
							buySign = "gem";
							purchaseNeedManualOpen = false;
							youCanContinue = 1;
						}
					}
				}
				else {
					if ((levelIndex == 3)) {
						if ((BlackMarketManager.equipHaveFirstDraw[3] != 0)) {
							if (PlayerData.singleTon.AddOrConsumeGem(((int)((- equipPrice[3]) * equipFirstDrawCut[3])))) {
								buySign = "gem9";
								purchaseNeedManualOpen = false;
								youCanContinue = 9;
							}
						}
						else {
							if (PlayerData.singleTon.AddOrConsumeGem((- equipPrice[3]))) {
								buySign = "gem9";
								purchaseNeedManualOpen = false;
								youCanContinue = 9;
							}
						}
					}
				}
			}
		}
		if ((!string.IsNullOrEmpty(buySign))) {
			var form = new WWWForm();
			form.AddField("type", buySign);
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/draw/", form, resultHash, true));
			// On a failed reply the coroutine stops with lastBuy and youCanContinue already set
			// and newEqArray empty.
			if (resultHash.isValid)
				newEqArray = RandomEquipManager.ImportEquips(resultHash.hash["parts"] as Hashtable);
			else
				yield break;

			// A level 2 draw taken while freegacha was zero or below sets it to freegachaCd, so
			// the next one without gems has to wait again.
			if (equipHaveFirstDraw[levelIndex] > 0)
				--equipHaveFirstDraw[levelIndex];
			else
				if (((levelIndex == 2) && (!(Timer.singleTon.freegacha > 0))))
					Timer.singleTon.freegacha = Timer.singleTon.freegachaCd;

			// The reveal starts only if the server returned exactly the expected count, e.g. 9
			// items for level 1.
			if ((newEqArray.Count == youCanContinue))
				StartCoroutine(GotoAnimationStaff(true));
			else
				PlayerData.singleTon.DataSuck(true);
		}
	}

	/// <summary>
	/// lastBuy = -1 keeps buy-more hidden after this draw, since BuyAgain cannot repeat it.
	/// </summary>
	public IEnumerator  BuildALimitTimeEquip (GachaItem item)
	{
		this.lastBuy = -1;
		newEqArray.Clear();
		newEq = null;

		// Both calls only check the balances (the server's reply sets them), so nothing is taken
		// here when the gem check fails.
		if ((PlayerData.singleTon.AddOrConsumeMoney((- item.moneyCost)) && PlayerData.singleTon.AddOrConsumeGem((- item.gemCost)))) {
			var form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			form.AddField("draw_id", item.myID);
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("lucky/draw/", form, resultHash, true));
			if (resultHash.isValid)
				newEqArray = RandomEquipManager.ImportEquips(resultHash.hash["parts"] as Hashtable);
			else
				yield break;

			// An empty result shows nothing and leaves the shop UI as it is.
			if ((newEqArray.Count > 0)) {
				purchaseNeedManualOpen = false;
				StartCoroutine(GotoAnimationStaff(true));
			}
		}
	}

	public virtual void  BuyAgain ()
	{
		StartCoroutine(BuildAEquip(this.lastBuy));
	}

	/// <summary>
	/// bol true shows the reveal and false returns to the shop, all between the loading animation's
	/// begin and finish, with a save first. One item uses oneCreatDisplayer with no delay; several
	/// items stagger by 0.15 s each, e.g. the ninth starts at 1.2 s, and items beyond the displayer
	/// count are not shown.
	/// </summary>
	public IEnumerator  GotoAnimationStaff (bool bol)
	{
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		PlayerData.singleTon.SaveAll();

		for (int i = 0; (i < UIStaff.Length); i++) {
			UIStaff[i].SetActive(!(bol));
		}

		for (int i = 0; (i < animationStaff.Length); i++) {
			animationStaff[i].SetActive(bol);
		}
		StartCoroutine(StaticUIManager.singleTon.StaticUiDisplay(!(bol)));

		if (bol) {
			if ((newEqArray.Count == 1)) {
				oneCreatGroup.SetActive(true);
				StartCoroutine(oneCreatDisplayer.Inti(newEqArray[0], ((float)0)));
			}
			else {
				if ((newEqArray.Count > 1)) {
					mutiCreatGroup.SetActive(true);
					for (int i = 0; (i < Mathf.Min(newEqArray.Count, mutiCreatDisplayer.Length)); i++) {
						StartCoroutine(mutiCreatDisplayer[i].Inti(newEqArray[i], (0.15f * i)));
					}
				}
			}
		}
		else {
			oneCreatGroup.SetActive(false);
			mutiCreatGroup.SetActive(false);
			StartCoroutine(RefleshPlayerShop());
		}

		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}

	/// <summary>
	/// Offers are fetched only once the multi-line progress contains "BlackMarket"; otherwise only
	/// the panel and list are reset.
	/// </summary>
	public IEnumerator  RefleshPlayerShop ()
	{
		// Popup is held open while offers load and released by CancelAsshole at the end, or when
		// the request fails.
		PopupManager.SetCallBack(null, string.Empty);
		PopupManager.CallAsshole(string.Empty);
		buyItemRoot.gameObject.SetActive(false);

		if (!TurtManager.singleTon.GetMultiLineProgress().Contains("BlackMarket")) {
			yield return null;
		}
		else {
			var form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("lucky/status/", form, resultHash, false));
			if (resultHash.isValid)
				GachaManager.singleTon.IntiPlayerShop(resultHash.hash);
			else {
				PopupManager.CancelAsshole();
				yield break;
			}

			foreach (Transform child in buyItemRoot) {
				if (child.name.Contains("Limit")) {
					// Renamed so that, while the delayed Destroy is pending, the child no longer
					// matches "Limit".
					child.name = "zzz";
					Destroy(child.gameObject, 0.01f);
				}
			}

			yield return null;
			bool needOnlineDownLoad = false;
			for (int i = 0; (i < GachaManager.singleTon.playerItems.Count); i++) {
				if (!(GachaManager.singleTon.playerItems[i].isValid))
					needOnlineDownLoad = true;
			}

			// If any item is invalid, GachaManager reloads and the shop is rebuilt from the same
			// reply; only valid items get a button.
			if (needOnlineDownLoad) {
				yield return StartCoroutine(GachaManager.singleTon.Inti());
				GachaManager.singleTon.IntiPlayerShop(resultHash.hash);
			}

			for (int i = 0; (i < GachaManager.singleTon.playerItems.Count); i++) {
				if (GachaManager.singleTon.playerItems[i].isValid) {
					var newItem = (LimitTimeBuildEquipButton) Instantiate(buyItemPrefab);
					newItem.transform.parent = buyItemRoot;
					newItem.Inti(GachaManager.singleTon.playerItems[i]);
					newItem.gameObject.SetActive(true);
				}
			}
		}

		// Moving the panel back and zeroing the clip offset together scroll the list back to its
		// start.
		buyItemPanel.transform.localPosition = buyItemPanelPosition;
		Vector4 clipRange = buyItemPanel.clipRange;
		clipRange.y = 0;
		buyItemPanel.clipRange = clipRange;
		clipRange = buyItemPanel.clipRange;
		clipRange.x = 0;
		buyItemPanel.clipRange = clipRange;

		buyItemRootTable.Reposition();
		buyItemRoot.gameObject.SetActive(true);
		PopupManager.CancelAsshole();
	}

	public void  ReturnFromAnim ()
	{
		if (!(youCanContinue <= 0))
			return;
		StartCoroutine(GotoAnimationStaff(false));
	}

	/// <summary>
	/// The amount is truncated, so 3.7 emits 3 particles at pos.
	/// </summary>
	public void  CallEmiterEmit (Vector3 pos, float amount)
	{
		sparkEmiter.transform.position = pos;
		sparkEmiter.Emit(((int)amount));
	}

	public virtual void  Main ()
	{
	}
}
