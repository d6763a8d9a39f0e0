/*
 * Keeps the player's consumable items as a serialized list, plus a dictionary keyed by each item's
 * key that every other method uses for lookups. Server hashtables set counts and adjustments
 * through that dictionary. Using an item either posts a use request to the server or loads a
 * scene. Buying is a chain of popups and coroutines that share the pending item key in
 * playerBuyItemTypeTemp: an optional yes/no question, a query for today's limit, then a gem charge
 * and a purchase request.
 */
using System;
using System.Text.RegularExpressions;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class ItemManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance's Awake; any later instance destroys its own GameObject.
	/// </summary>
	[NonSerialized]public static ItemManager singleTon;

	public List<ConsumeItem> myItems;
	/// <summary>
	/// Filled only by Inti from myItems, so an item with an empty key can never be looked up by any
	/// method here.
	/// </summary>
	public Dictionary<string,ConsumeItem> myItemDic;

	/// <summary>
	/// Set by PlayerWantToBuyItem and read later, after popup callbacks, by PopUpBuyItemWindow and
	/// DealBuyItem; a new purchase request before the last one finishes replaces it.
	/// </summary>
	private string playerBuyItemTypeTemp;

	public ItemManager()
	{
	    this.myItems = new List<ConsumeItem>();
	    this.myItemDic = new Dictionary<string,ConsumeItem>();
	}

	public virtual void Awake()
	{
		// Unity's bool conversion treats a destroyed singleton the same as null, so a new instance
		// can take over.
		if(!singleTon) {
		singleTon = this;
		DontDestroyOnLoad(this.gameObject);
		} else if (singleTon!=this)
		Destroy(this.gameObject);
		
		Inti();

	}

	public virtual void Inti ()
	{
		//init dic
		foreach(ConsumeItem it in myItems)
		{
			if(!String.IsNullOrEmpty(it.key))
			{
				// The indexer is used rather than Add, so a duplicate key makes the later item win
				// instead of throwing.
				this.myItemDic[it.key] = it;
			}
		}
	}


	/// <summary>
	/// data maps item key to a count string; when needReset is set, ResetCount runs on every listed
	/// item before data is applied, and unknown keys are skipped.
	/// </summary>
	public virtual void SetItemsCount ( Hashtable data , bool needReset  ){

		if(needReset)
		{
			foreach(ConsumeItem it in myItems)
			{
				it.ResetCount();
			}
		}

		foreach (DictionaryEntry de in data) 
		{
			if( this.myItemDic.ContainsKey( de.Key as String ) )
			{
				// A value that is not a string becomes null through the cast, and int.Parse then
				// throws, as it does for non-numeric text.
				this.myItemDic[de.Key as String].SetCount(int.Parse(de.Value as String));
			}
		}
   }

	
	/// <summary>
	/// Each value must be a nested Hashtable, which is passed to that item's Adjust; unknown keys
	/// are ignored.
	/// </summary>
	public virtual void ItemAdjust ( Hashtable hash )
	{
		foreach (DictionaryEntry de in hash) 
		{
			if( this.myItemDic.ContainsKey( de.Key as String ) )
			{
				this.myItemDic[de.Key as String ].Adjust( de.Value as Hashtable );
			}
		}
	}
	
	public virtual bool CheckItem ( String key , int count ){
		
		return CheckItem(key,count,false);

	}
	/// <summary>
	/// Returns true only for a known key whose count is at least count; e.g. owning 3, asking 2
	/// gives true, asking 5 gives false, and with askBuy also offers a purchase or explains it
	/// can't be bought.
	/// </summary>
	public virtual bool CheckItem ( String key , int count , bool askBuy ){
		
		if(!this.myItemDic.ContainsKey(key))
		{
			return false;
		}
		else
		if( this.myItemDic[key].count >= count )
		{
			return true;
		}
		else if (askBuy)
		{

			if(this.myItemDic[key].canPurchase)
				PlayerWantToBuyItem(key,true);
			else 
			{
				PopupManager.SetCallBack(null,String.Empty);
				// The localized message has {name} replaced by the item's display name.
				PopupManager.CallPopupOneButton(String.Empty,LocLang.GetLocString("BuyItem_CantPurchase").Replace("{name}",this.myItemDic[key].GetName()),"OK");
			}

		}

		return false;
	} 

	/// <summary>
	/// Ends silently for an unknown key. A count of zero or less may offer a purchase. This
	/// coroutine never changes the local count itself.
	/// </summary>
	public virtual IEnumerator UseItem ( String key , bool askBuy )
	{

		if( !this.myItemDic.ContainsKey(key) )
			yield break;
		if( this.myItemDic[key].count <= 0 ){

			if(askBuy)
				PlayerWantToBuyItem(key,true);

			yield break;
		}

		if( this.myItemDic[key].useScene == String.Empty )
		{
			WWWForm form = new WWWForm();
			form.AddField("prop_id",key);
			form.AddField("num",1);
				
			NetDataHash resultHash = new NetDataHash();
				
			// Yielding the nested coroutine waits for the reply, so resultHash is filled before
			// isValid is read.
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("storage/use/",form,resultHash,true));
				
			if( resultHash.isValid )
			{
				PopupManager.SetCallBack(null,String.Empty);
				PopupManager.CallPopupOneButton("",LocLang.GetLocString("UseItem_Suc"),"OK");
			}
		}
		else
		{
			// useScene holds a scene name, optionally followed by "-" and a key code; e.g.
			// "Shop-3" loads "Shop" and sets sceneKeyCode to "3".
			string[] tempStrs = Regex.Split(this.myItemDic[key].useScene,"-",RegexOptions.IgnoreCase);
			if( tempStrs.Length > 1 )
				NGUITapAndGoToAnotherScene.sceneKeyCode = tempStrs[1];
			StartCoroutine( ApplicationLoader.singleTon.LoadLevel(tempStrs[0]));
		}

	}

	#region BuyItemProcess
	/// <summary>
	/// With needAsk, type must be in the dictionary because its name is looked up for the question.
	/// Without needAsk, it goes straight to the limit query.
	/// </summary>
	public virtual void PlayerWantToBuyItem ( String type , bool needAsk ){

		this.playerBuyItemTypeTemp = type;

		if( needAsk  )
		{
			PopupManager.SetCallBack(this.gameObject,"PlayerBuyItemAskConfirm");
			PopupManager.CallPopupTwoButtons(String.Empty,LocLang.GetLocString("BuyItem_Ask").Replace("{name}", this.myItemDic[type].GetName() ),LocLang.GetLocString("_Yes"),LocLang.GetLocString("_No"));

		}
		else
		{
			StartCoroutine(PopUpBuyItemWindow());
		}
	}

	/// <summary>
	/// Receives the pressed button's label, and only the localized yes text continues the purchase.
	/// </summary>
	public virtual void PlayerBuyItemAskConfirm ( String str ){
		if( str == LocLang.GetLocString("_Yes") )
		{
			StartCoroutine(PopUpBuyItemWindow());
		}
	}

	/// <summary>
	/// Asks the server how many of the pending item can be bought today and stores the can_buy and
	/// bought values. A nonzero limit opens the buy window with DealBuyItem as its callback; a zero
	/// limit leads to the VIP prompt.
	/// </summary>
	public virtual IEnumerator PopUpBuyItemWindow (){

		if(String.IsNullOrEmpty(this.playerBuyItemTypeTemp))
			yield break;

		WWWForm form = new WWWForm();
		form.AddField("prop_id",this.playerBuyItemTypeTemp);
			
		NetDataHash resultHash = new NetDataHash();
			
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("storage/can_buy/",form,resultHash,true));
		
		if( resultHash.isValid )
		{
			int maxCanBuy = int.Parse(resultHash.hash["can_buy"] as String);
			int brought = int.Parse(resultHash.hash["bought"] as String);
			
			this.myItemDic[this.playerBuyItemTypeTemp].todayCanbuy = maxCanBuy;
			this.myItemDic[this.playerBuyItemTypeTemp].todayBrought = brought;

			if(maxCanBuy!=0)
			{	
				PopupManager.SetCallBack(this.gameObject,"DealBuyItem");
				PopupManager.CallBuyItem(this.playerBuyItemTypeTemp,maxCanBuy);
			}
			else
			{
				PopUpAskGetVIP();
			}
		}

	}



	/// <summary>
	/// str is the quantity from the buy window; a TryParse failure leaves 0, so nothing is bought.
	/// </summary>
	public virtual IEnumerator DealBuyItem ( String str ){

		int buyCount;

		Int32.TryParse(str,out buyCount);

		// Gems are deducted locally first by passing the negated total price, e.g. buyCount 2
		// passes -CountTotalPrice(2), and the server request is sent only when that call returns
		// true.
		if( buyCount > 0 && PlayerData.singleTon.AddOrConsumeGem( -1 * this.myItemDic[this.playerBuyItemTypeTemp].CountTotalPrice(buyCount)))
		{
			WWWForm form = new WWWForm();
			form.AddField("prop_id",this.playerBuyItemTypeTemp);
			form.AddField("num",buyCount);
			
			NetDataHash resultHash = new NetDataHash();
			
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("storage/buy/",form,resultHash,true));
			
			if( resultHash.isValid )
			{
				// Only today's remaining limit is lowered, e.g. 5 left minus 2 bought leaves 3;
				// the item's count is not touched here.
				this.myItemDic[this.playerBuyItemTypeTemp].todayCanbuy = this.myItemDic[this.playerBuyItemTypeTemp].todayCanbuy - buyCount;
			}
		}

	}


	/// <summary>
	/// Shown when today's limit is zero; ConfirmGetVIP handles the answer.
	/// </summary>
	public virtual void PopUpAskGetVIP (){
		PopupManager.SetCallBack(this.gameObject,"ConfirmGetVIP");
		PopupManager.CallPopupTwoButtons(String.Empty,LocLang.GetLocString("BuyItem_MaxedOut"),LocLang.GetLocString("_Yes"),LocLang.GetLocString("_No"));
	}

	public virtual void ConfirmGetVIP ( String str ){
		if( str == LocLang.GetLocString("_Yes") )
		{
			PlayerData.singleTon.PopupIapWindow();
		}
	}
	#endregion


	/// <summary>
	/// Each bought_info entry maps an item key to an array of two strings, [bought, can buy]; e.g.
	/// ["1","4"] sets todayBrought 1 and todayCanbuy 4, and keys not in the dictionary are skipped.
	/// </summary>
	public virtual IEnumerator RefleshCanBuy (){

		WWWForm form = new WWWForm();

		NetDataHash resultHash = new NetDataHash();
		
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("storage/bought_info/",form,resultHash,true));
		
		if( resultHash.isValid )
		{

			foreach (DictionaryEntry de in resultHash.hash["bought_info"] as Hashtable) 
			{
				if(	this.myItemDic.ContainsKey( de.Key as String ) )
				{
					this.myItemDic[de.Key as String].todayBrought = int.Parse( ( ( de.Value as UnityScript.Lang.Array )[0] ) as String)
					                                                                             ;
					this.myItemDic[de.Key as String].todayCanbuy = int.Parse( ( ( de.Value as UnityScript.Lang.Array )[1] ) as String)
						;
				}
			}	
		}

	}

}
