/*
 * Drives the tax panel. OnClick fetches tax state from the server and opens the panel,
 * RefleshFromWebData copies the reply into the int fields, and RefleshInfo turns those fields into
 * visible groups and labels. GetTax and GetWarTax send the collection requests and, on a valid
 * reply, adjust the local fields and redraw. The war-tax availability is also written to
 * Timer.singleTon.couldForceTax.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;



[Serializable] public class TaxManager : MonoBehaviour 
{
	[NonSerialized] public static TaxManager singleTon;
	
	public GameObject taxGroup;
	
	public GameObject canNolmalGroup;
	public GameObject cantNormalGroup;		
	
	public GameObject canWarGroup;
	public GameObject cantWarGroup;
		
	public UILabel taxMaxLabel1;
	public UILabel taxMaxLabel2;
	
	public UILabel taxCurLabel1;
	public UILabel taxCurLabel2;
	
	public UILabel warTaxLabel;
	public UILabel warTaxTimeLabel;
	
	[NonSerialized] public static String CSMoney = "War Bucks: {l}金钱: ";
	[NonSerialized] public static String CSFuel = "Fuel: {l}油料: ";
	
	[NonSerialized] public static String CSAlreadyTaxed = "Tax collected.{l}征收完毕。";
	[NonSerialized] public static String CSAlreadyWarTaxed = "You have impositioned war tax today!{l}您今天已经强征过税了。";
	
	[NonSerialized] public static String CSTotalIncome = "Total Revenue{l}当前税金积累";
	
	[NonSerialized] public static String CSWarTaxCost = "War Tax ( Cost {num} Gems ){l}强征战争税(花费{num}金条)";
	public UILabel warTaxInfoLabel;
	/// <summary>
	/// Gem price of one war tax, shown through the {num} slot in CSWarTaxCost, for example "War Tax
	/// ( Cost 75 Gems )".
	/// </summary>
	[NonSerialized] public static int forceTaxPrice = 75;
	
	public GameObject taxButton;
	public GameObject warTaxButton;
	
	public GameObject taxAnim;
	
	public int taxMoney;
	public int taxMaxMoney;
	public int taxFuel;
	public int taxMaxFuel;
	
	/// <summary>
	/// The money a war tax yields and how many war taxes remain today, both read from the force
	/// list.
	/// </summary>
	public int watTaxMoney;
	public int watTaxMTime;
	
	
	public virtual void Start ()
	{
		singleTon = this;
	}
	
	
	public virtual IEnumerator OnClick()
	{				
		// Returns without any request while CheckLevelUnlock(12) fails.
		if(!PlayerData.singleTon.CheckLevelUnlock(12))
			yield break;
	
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/get_tax/",form,resultHash,true));
		
		if(resultHash.isValid)
		{						
			RefleshFromWebData(resultHash.hash);
			taxGroup.SetActive(true);
			// Reset before Play restarts the animation each time the panel opens, and no receiver
			// is required.
			taxAnim.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);	
			taxAnim.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
		}		
				
	}
	
	public virtual void Reflesh()
	{
		warTaxInfoLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSWarTaxCost).Replace("{num}",String.Empty + forceTaxPrice);
	}
	
	public virtual void RefleshFromWebData(Hashtable hash)
	{	
		// A null reply keeps the previous values but still redraws.
		if(hash != null)
		{
			String taxM = Convert.ToString(hash["money_tax"]);				
			if(!int.TryParse(taxM,out taxMoney))
				taxMoney = 0;
					
			// Fuel values are parsed as float and truncated, so "12.7" gives 12. Unlike the money
			// fields, a bad fuel value throws rather than becoming 0.
			taxFuel = (int)float.Parse(Convert.ToString(hash["sp_tax"]));				
			UnityScript.Lang.Array taxMAll = hash["all_tax"] as UnityScript.Lang.Array;
			
			taxM = Convert.ToString(taxMAll[0]);	
			if(!int.TryParse(taxM,out taxMaxMoney))
				taxMaxMoney = 0;
						
			taxMaxFuel = (int)float.Parse(Convert.ToString(taxMAll[1]));				
					
			// force holds [money per war tax, times left today].
			UnityScript.Lang.Array w = hash["force"] as UnityScript.Lang.Array;
			String wTM = Convert.ToString(w[0]);
			
			if(!int.TryParse(wTM,out watTaxMoney))
				watTaxMoney = 0;
			
			wTM = Convert.ToString(w[1]);			
			if(!int.TryParse(wTM,out watTaxMTime))
				watTaxMTime = 0;
		}
		RefleshInfo();
	}
	
	public virtual void RefleshInfo()
	{							
		// Only taxMoney picks the group, so money 0 with fuel 50 still shows the cannot-collect
		// group.
		if(taxMoney != 0)
		{
			taxMaxLabel1.text = "/"+taxMaxMoney;			
			taxMaxLabel2.text = "/"+taxMaxFuel;
			
			taxCurLabel1.text = "" + taxMoney;						
			taxCurLabel2.text = "" + taxFuel;		
			canNolmalGroup.SetActive(true);
			cantNormalGroup.SetActive(false);
		}
		else
		{		
			canNolmalGroup.SetActive(false);
			cantNormalGroup.SetActive(true);
		}
		// Any remaining count above zero enables the war tax group.
		Timer.singleTon.couldForceTax = watTaxMTime > 0;
		if(Timer.singleTon.couldForceTax)
		{
			warTaxLabel.text = "" + watTaxMoney;							
			warTaxTimeLabel.text = "今日还可以强征 [00ff00]"+ watTaxMTime + "[-] 次";					
			canWarGroup.SetActive(true);
			cantWarGroup.SetActive(false);
		}
		else
		{
			canWarGroup.SetActive(false);
			cantWarGroup.SetActive(true);
		}						
		warTaxInfoLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSWarTaxCost).Replace("{num}",String.Empty+forceTaxPrice);
	}
	
	
	public virtual void Close()
	{		
		taxGroup.SetActive(false);
	}
	
	public virtual IEnumerator GetTax()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/tax/",form,resultHash,true));
		
		if(resultHash.isValid)
		{	
			// After a valid reply the stored amounts are zeroed locally rather than fetched again,
			// and the tax warning is removed.
			taxMoney = 0;
			taxFuel = 0;
			RefleshInfo();
			WarningManager.RemoveWarning("tax");	
		}		
	}
	
	public virtual IEnumerator GetWarTax()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("remain",watTaxMTime);
		// Only a check that the gems cover the price: the server's reply sets the balance, so a failed
		// request costs nothing.
		if(!PlayerData.singleTon.AddOrConsumeGem(-forceTaxPrice))
			yield break;
			
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/force_tax/",form,resultHash,true));
		
		if(resultHash.isValid)
		{	
			// The server is sent the remaining count. After success one use is subtracted locally,
			// and at 0 RefleshInfo switches to the cannot group.
			watTaxMTime--;			
			RefleshInfo();
		}
	}
}
