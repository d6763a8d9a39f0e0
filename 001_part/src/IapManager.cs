/*
 * Runs the in-game purchase menu as a single instance that survives scene loads. OpenIapMenu
 * refreshes the VIP banner, rebuilds one button per item from the server goods list, shows the
 * menu and resets its scroll. SendIapMessage asks the server for an order id and hands it with the
 * price to UCGameBinding.Pay, remembering the item in lastItem. PurchaseComplete later uses
 * lastItem to reload player data and reopen the menu. While the menu is visible, Update redraws
 * the VIP banner whenever the player's VIP level or exp changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
[Serializable]
public class NewIapItem
{
	public string myKey;
	public int gemAmount;
	public string gift;
	public float priceAmount;
	public string discript;
	public string tag;
	public string firstPurchaseGift;
	[NonSerialized]
	public static int i;
	[NonSerialized]
	public static string[] strs;
	public NewIapItem()
	{
	}
	/// <summary>
	/// Reads the keys id, goods, give, price, info, tag and first. If goods or price does not
	/// parse, that field is set to 0. All spaces are stripped from the gift text.
	/// </summary>
	public virtual void Inti(System.Collections.Hashtable hash)
	{
		myKey = (hash["id"] as string);
		int.TryParse(hash["goods"] as string, out gemAmount);
		gift = (hash["give"] as string).Replace(" ", string.Empty);
		float.TryParse(hash["price"] as string, out priceAmount);
		discript = (hash["info"] as string);
		tag = (hash["tag"] as string);
		firstPurchaseGift = (hash["first"] as string);
	}
}
[Serializable]
public class IapManager : MonoBehaviour
{
	[NonSerialized]
	public static IapManager singleTon;
    [NonSerialized]
	public static float MoneyDisplayMutiply = 1f;
    [NonSerialized]
	public static string CSGem = " Gems{l}金条";
	[NonSerialized]
	public static string CSRealMoney = string.Empty;
	public GameObject myRoot;
	public List<NewIapItem> iapItemList;
	public NewIapItem lastItem;
	public bool intiTest;
	public Transform iapRoot;
	public UITable iapRootTable;
	public UIPanel iapPanel;
	public Vector3 iapPanelPosition;
	public Vector3 iapTablePosition;
	public IapButton iapPrefab;
	public GameObject loserGroup;
	public GameObject normalGroup;
	public GameObject winnerGroup;
	public GameObject loserPic;
	public GenricIcon[] loserIcon;
	public GenricIcon[] normalIcon;
	public int oldVipLevel;
	public int oldVipExp;
	public UILabel loserSilogan;
	private int i;
	private int j;
	private string str;
	private string[] strs;
	public IapManager()
	{
		this.iapItemList = new System.Collections.Generic.List<NewIapItem>();
		this.oldVipLevel = -1;
		this.oldVipExp = -1;
	}
	public virtual void Awake()
	{
		// The first instance becomes the singleton and is kept across scenes, and any later
		// instance destroys its own object.
		if (!IapManager.singleTon)
		{
			IapManager.singleTon = this;
			UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			if (IapManager.singleTon != this)
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
		IapManager.CSRealMoney = "U点";
		IapManager.MoneyDisplayMutiply = 10f;
		// These starting positions are restored by OpenIapMenu, so the list reopens unscrolled.
		this.iapPanelPosition = this.iapPanel.transform.localPosition;
		this.iapTablePosition = this.iapRootTable.transform.localPosition;
	}
	public virtual void Update()
	{
		// intiTest works as a one-shot trigger: setting it opens the menu once and then clears it.
		if (this.intiTest)
		{
			this.intiTest = false;
			this.StartCoroutine_Auto(this.OpenIapMenu());
		}
		if (PlayerData.singleTon && this.myRoot.activeSelf)
		{
			// oldVipLevel and oldVipExp start at -1, so the first visible frame always refreshes
			// the banner.
			if (PlayerData.singleTon.playerVipLevel != this.oldVipLevel || PlayerData.singleTon.playerVipExp != this.oldVipExp)
			{
				this.RefleshVipInfo();
				this.oldVipLevel = PlayerData.singleTon.playerVipLevel;
				this.oldVipExp = PlayerData.singleTon.playerVipExp;
			}
		}
	}
	public virtual System.Collections.IEnumerator IntiData()
	{
		this.iapItemList.Clear();
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.iapRoot);
		// Destroys the buttons from the previous build. Inactive children are kept.
		while (enumerator.MoveNext())
		{
			object expr_35 = enumerator.Current;
			if (!(expr_35 is UnityEngine.Transform))
			{
				expr_35 = Boo.Lang.Runtime.RuntimeServices.Coerce(expr_35, typeof(UnityEngine.Transform));
			}
			UnityEngine.Transform child = (UnityEngine.Transform)expr_35;
			if (child.gameObject.activeSelf)
			{
				UnityEngine.Object.Destroy(child.gameObject);
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
			}
		}
		WWWForm form = new UnityEngine.WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("platform", "UC");
		// SendData fills resultHash, and isValid tells whether the reply can be used.
		yield return this.StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("platform/pay/goods/", form, resultHash, true));
		if (resultHash.isValid)
		{
			UnityScript.Lang.Array py2 = resultHash.hash["iap_list"] as UnityScript.Lang.Array;
			int i = 0;
			while (i < py2.Count) 
            {
				// Entries that are not hashtables are skipped. Each remaining entry gets an item
				// record and a button parented under iapRoot.
				if (py2[i] is System.Collections.Hashtable)
				{
					NewIapItem tempItem = new NewIapItem();
					tempItem.Inti(py2[i] as System.Collections.Hashtable);
					this.iapItemList.Add(tempItem);
					IapButton newIapButton = UnityEngine.Object.Instantiate(this.iapPrefab) as IapButton;
					newIapButton.transform.parent = this.iapRoot;
					float zValue3 = this.iapPrefab.transform.localPosition.z;
					Vector3 vector888 = newIapButton.transform.localPosition;
					float zValue_back4 = zValue3;
					// Only z is copied from the prefab, so the table's Reposition can lay out x
					// and y.
					vector888.z = zValue_back4;
					Vector3 vector889 = vector888;
					newIapButton.transform.localPosition = vector889;
					newIapButton.Inti(tempItem);
					newIapButton.gameObject.SetActive(true);
				}
				i++;
			}
		}
	}
	public virtual System.Collections.IEnumerator SendIapMessage(NewIapItem item)
	{
		this.lastItem = item;
		WWWForm form = new UnityEngine.WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("platform", "UC");
		// Sends the part of playerUdid after the first underscore: "abc_123" gives "123", and a
		// udid with no underscore is sent whole, because IndexOf returns -1.
		form.AddField("p_uid", GlobalOption.playerUdid.Substring(GlobalOption.playerUdid.IndexOf("_") + 1));
		form.AddField("goods_id", item.myKey);
		form.AddField("count", 1);
		yield return this.StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("platform/pay/order/generate/", form, resultHash, true));
		if (resultHash.isValid)
		{
			UCGameBinding.Pay(resultHash.hash["order_id"] as string, item.priceAmount.ToString());
		}
	}
	public virtual System.Collections.IEnumerator OpenIapMenu()
	{
		this.RefleshVipInfo();
		// The button list must exist before Reposition lays it out.
		yield return this.StartCoroutine_Auto(this.IntiData());
		this.myRoot.SetActive(true);
		this.iapRootTable.Reposition();
		// Waits one frame after the layout before resetting positions and the clip offset.
		yield return null;
		this.iapPanel.transform.localPosition = this.iapPanelPosition;
		this.iapRootTable.transform.localPosition = this.iapTablePosition;
		int value = 0;
		UnityEngine.Vector4 clipRange = this.iapPanel.clipRange;
		float value_back = value;
		clipRange.y = value_back;
		Vector4 clipRange2 = clipRange;
		// Restoring the saved positions and zeroing the clip range's x and y together undo any
		// scrolling left from the last time the menu was open.
		this.iapPanel.clipRange = clipRange2;
		int value2 = 0;
		UnityEngine.Vector4 clipRange3 = this.iapPanel.clipRange;
		float value_back2 = value2;
		clipRange3.x = value_back2;
		Vector4 clipRange4 = clipRange3;
		this.iapPanel.clipRange = clipRange4;
	}
	public virtual void CloseIapMenu()
	{
		this.myRoot.SetActive(false);
	}
	public virtual System.Collections.IEnumerator PurchaseComplete()
	{
		// Clears the first-purchase gift on the bought item so it no longer shows on that entry.
		this.lastItem.firstPurchaseGift = string.Empty;
		PopupManager.SetCallBack(null, string.Empty);
		PopupManager.CallAsshole(string.Empty);
		yield return this.StartCoroutine_Auto(Timer.singleTon.WaitForRealSeconds(3f));
		PopupManager.CancelAsshole();
		// needCheckPurchase is set before OnApplicationPause(false) so that the refresh checks the
		// new purchase.
		PlayerData.needCheckPurchase = true;
		yield return this.StartCoroutine_Auto(PlayerData.singleTon.OnApplicationPause(false));
		// The menu reopens without waiting, so the MonthCard flag below is set at once.
		this.StartCoroutine_Auto(this.OpenIapMenu());
		if (this.lastItem.myKey == "MonthCard")
		{
			MonthCardsManager.isPurchaseFinish = true;
		}
	}
	public virtual void RefleshVipInfo()
	{
		// A player with VIP level 0 and no exp sees the first-purchase banner with tier-0 gifts.
		if (PlayerData.singleTon.playerVipLevel == 0 && PlayerData.singleTon.playerVipExp == 0)
		{
			this.loserGroup.SetActive(true);
			this.normalGroup.SetActive(false);
			this.winnerGroup.SetActive(false);
			this.i = 0;
			while (this.i < this.loserIcon.Length)
			{
				this.loserIcon[this.i].gameObject.SetActive(false);
				this.i++;
			}
			this.i = 0;
			// Shows up to the smaller of the icon count and the gift count: 4 icons with 2 gifts
			// shows 2, and the rest stay hidden.
			while (this.i < Mathf.Min(this.loserIcon.Length, PlayerData.singleTon.playerVipGiftArray[0].keys.Length))
			{
				this.loserIcon[this.i].IntiFromWebFormat(PlayerData.singleTon.playerVipGiftArray[0].keys[this.i], PlayerData.singleTon.playerVipGiftArray[0].contents[this.i], false);
				this.loserIcon[this.i].gameObject.SetActive(true);
				this.i++;
			}
			this.loserSilogan.text = LocLang.GetLocString("Iap_FirstPurchaseMaxGem").Replace("{num}", RuntimeServices.op_Addition(string.Empty, IapButton.firstPurchaseMax));
			this.StartCoroutine_Auto(this.LoserPicActive());
		}
		else
		{
			// If playerVipExpArray has 10 entries, levels 0 to 8 preview the next level's gifts
			// and level 9 gets the top banner. Level 0 with some exp also lands here, showing tier
			// 1.
			if (PlayerData.singleTon.playerVipLevel < PlayerData.singleTon.playerVipExpArray.Length - 1)
			{
				this.loserGroup.SetActive(false);
				this.normalGroup.SetActive(true);
				this.winnerGroup.SetActive(false);
				this.i = 0;
				while (this.i < this.normalIcon.Length)
				{
					this.normalIcon[this.i].gameObject.SetActive(false);
					this.i++;
				}
				this.j = PlayerData.singleTon.playerVipLevel + 1;
				this.i = 0;
				while (this.i < Mathf.Min(this.normalIcon.Length, PlayerData.singleTon.playerVipGiftArray[this.j].keys.Length))
				{
					this.normalIcon[this.i].IntiFromWebFormat(PlayerData.singleTon.playerVipGiftArray[this.j].keys[this.i], PlayerData.singleTon.playerVipGiftArray[this.j].contents[this.i], false);
					this.normalIcon[this.i].gameObject.SetActive(true);
					this.i++;
				}
			}
			else
			{
				this.loserGroup.SetActive(false);
				this.normalGroup.SetActive(false);
				this.winnerGroup.SetActive(true);
			}
		}
	}
	public virtual System.Collections.IEnumerator LoserPicActive()
	{
		this.loserPic.SetActive(true);
		// The picture stays visible for 8 seconds after each refresh of the first-purchase banner.
		yield return new UnityEngine.WaitForSeconds(8f);
		this.loserPic.SetActive(false);
	}
	public virtual void Main()
	{
	}
}
