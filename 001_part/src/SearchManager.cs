/*
 * Runs the repeated-run ("mopup") panel. It asks the server for the per-run experience, money and
 * fuel and the runs left today, lets the player pick a run count from 1 to 10, shows the totals,
 * and then sends either the runs or a purchase of ten more. Start waits for GetSearchIncome to
 * finish before reading the result panel's position. Each change to curSearchTime or timesLeft is
 * followed by RefleshIncomeInfo so the labels match the state. Popup answers come back by method
 * name, set through PopupManager.SetCallBack, to StartSearchListener and
 * ClickBuySearchTimeListener.
 */
using System;
using Boo.Lang.Runtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SearchManager : MonoBehaviour
{
	public int curSearchTime;

	public int oneTimeXp;

	public int oneTimeMoney;

	public int oneTimeFuel;

	public int timesLeft;

	/// <summary>
	/// Each of these strings holds two texts joined by "{l}"; the whole string is passed to
	/// GlobalFormulaForEquipSystem.GetACutFormString before it is displayed.
	/// </summary>
	[System.NonSerialized]
	public static string CSExp = "XP  +{l}经验  +";

	[System.NonSerialized]
	public static string CSPvpExp = "Honor  +{l}荣誉  +";

	[System.NonSerialized]
	public static string CSMoney = "War Bucks  +{l}金钱  +";

	[System.NonSerialized]
	public static string CSFuelConsume = "Fuel Consume  {l}消耗油料  ";

	[System.NonSerialized]
	public static string CSXpIncome = "Xp Income{l}获得经验";

	[System.NonSerialized]
	public static string CSMoneyIncome = "War Bucks Income{l}获得金钱";

	[System.NonSerialized]
	public static string CSTimesLeft = "( Search times left today: {num}){l}今日剩余 {num} 次";

	[System.NonSerialized]
	public static string CSNoTimeLeft = "No search times left today.{l}今天的军演次数已经用完了";

	[System.NonSerialized]
	public static string CSBuyTimes = "Buy More{l}购买次数";

	[System.NonSerialized]
	public static string CSReturn = "Return{l}返回";

	[System.NonSerialized]
	public static string CSAskBuyTimes = "Do you want to buy 10 search times with {amount} gem(s)?{l}是否购买10次扫荡?\n花费  {amount}金条";

	[System.NonSerialized]
	public static string CSYes = "Yes{l}是";

	[System.NonSerialized]
	public static string CSNo = "No{l}否";

	[System.NonSerialized]
	public static string CSLevelUp = "Level Up{l}等级提升";

	/// <summary>
	/// Static and not assigned in this class; it is the per-run gem price, multiplied by 10 for the
	/// ten-run purchase.
	/// </summary>
	[System.NonSerialized]
	public static float buyTimeCost;

	public UILabel searchLabel;

	public UILabel searchLeftLabel;

	public UILabel searchIncomeLabel_1;

	public UILabel searchIncomeLabel_2;

	public UILabel searchIncomeLabel_3;

	public GameObject searchPartGroup;

	public UIPanel searchPartPanel;

	public GameObject levelUpGo;

	public UILabel levelUpTitle;

	public TextMesh levelUpInfo;

	public UISprite levelUpSprite;

	public GameObject levelUpAnim;

	public GameObject searchResultGo;

	public UITable searchResultTable;

	public UIPanel searchResultPanel;

	public UILabel searchResultText;

	public GameObject searchResultAnim;

	public SearchPartDisplayer searchLootPrefab;

	public Vector3 searchResultPosition;

	public SearchManager()
	{
		// Defaults shown until the server reply replaces them.
		curSearchTime = 1;	
		oneTimeFuel = 5;	
	}


	public virtual IEnumerator Start()
	{
		yield return StartCoroutine(GetSearchIncome());
		searchResultPosition = searchResultPanel.transform.localPosition;
	}

	public virtual IEnumerator GetSearchIncome()
	{
		bool getInfoComplete = false;
		// Repeats the request with no limit and no extra delay until a valid reply arrives.
		while (!getInfoComplete)
		{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/mopup/info/", form, resultHash, true));
			if (resultHash.isValid)
			{
				// Values are parsed as float and truncated, so "12.7" becomes 12.
				oneTimeXp = (int)float.Parse(resultHash.hash["exp_earning"] as string);
				oneTimeMoney = (int)float.Parse(resultHash.hash["money_earning"] as string);
				oneTimeFuel = (int)float.Parse(resultHash.hash["sp_expend"] as string);
				timesLeft = (int)float.Parse(resultHash.hash["remain_times"] as string);
				RefleshIncomeInfo();
				getInfoComplete = true;
			}
		}
	}

	public virtual void SearchTimeAdd()
	{
		curSearchTime++;	
		// The count is capped first at 10, then at timesLeft, but never below 1; with timesLeft 3,
		// going from 3 to 4 is pulled back to 3, and with timesLeft 0 it becomes 1.
		if (curSearchTime >= 10)	
		{
			curSearchTime = 10;	
		}	
		if (curSearchTime >= timesLeft)	
		{
			curSearchTime = Mathf.Max(1, timesLeft);	
		}	
		RefleshIncomeInfo();	
	}

	public virtual void SearchTimeSub()
	{
		curSearchTime--;
		if (curSearchTime <= 1)
		{
			curSearchTime = 1;
		}
		RefleshIncomeInfo();
	}

	public virtual void SearchTimeMax()
	{
		// timesLeft 0 gives 1, and 25 gives 10.
		curSearchTime = Mathf.Clamp(timesLeft, 1, 10);	
		RefleshIncomeInfo();	
	}

	public virtual void SearchTimeMin()
	{
		curSearchTime = 1;	
		RefleshIncomeInfo();	
	}

	public virtual void RefleshIncomeInfo()
	{
		searchLabel.text = RuntimeServices.op_Addition(string.Empty, curSearchTime);	
		// Totals are per-run amounts times the count; 5 fuel per run over 4 runs shows 20.
		searchIncomeLabel_1.text = RuntimeServices.op_Addition(GlobalFormulaForEquipSystem.GetACutFormString(CSFuelConsume), oneTimeFuel * curSearchTime);	
 
		searchIncomeLabel_2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(GlobalFormulaForEquipSystem.GetACutFormString(CSMoneyIncome), "\n"), oneTimeMoney * curSearchTime);	

		searchIncomeLabel_3.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(GlobalFormulaForEquipSystem.GetACutFormString(CSXpIncome), "\n"), oneTimeXp * curSearchTime);	

		// CSTimesLeft contains {num} twice, and Replace fills in both.
		searchLeftLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSTimesLeft).Replace("{num}", RuntimeServices.op_Addition(string.Empty, timesLeft));	
	}

	public virtual IEnumerator StartSearch()
	{
		// A count above the runs left, such as 1 with timesLeft 0, opens the notice popup instead
		// of sending anything.
		if (curSearchTime > timesLeft || curSearchTime == 0)
		{
			PopupManager.SetCallBack(base.gameObject, "StartSearchListener");
			PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(CSNoTimeLeft), "OK");
			yield break;
		}
		// Fuel is deducted locally before the request; if AddOrConsumeEnergy returns false,
		// nothing is sent.
		if (PlayerData.singleTon.AddOrConsumeEnergy((float)(-oneTimeFuel * curSearchTime)))
		{
			WWWForm form = new WWWForm();
			form.AddField("times", curSearchTime);
			int lastLevel = PlayerData.singleTon.playerLevel;
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/mopup/", form, resultHash, true));
			if (resultHash.isValid)
			{
				AwardDisplayer.singleTon.PopWindow(LocLang.GetLocString("Award_Search"));
				curSearchTime = 1;
				// int.TryParse sets timesLeft to 0 when the reply value does not parse.
				int.TryParse(resultHash.hash["remain_times"] as string, out timesLeft);
				RefleshIncomeInfo();
			}
		}
	}

	public virtual void StartSearchListener(string str)
	{
		if (str == GlobalFormulaForEquipSystem.GetACutFormString(CSBuyTimes))	
		{
			ClickBuySearchTime();	
		}	
	}

	public virtual void CloseSearchResultGroup()
	{
		Transform transform;
		// Destroys every row of the result table; Unity delays Destroy to the end of the frame, so
		// the loop still walks all of the children.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(searchResultTable.transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			transform = ((current as Transform) ?? ((current != null) ? ((Transform)RuntimeServices.Coerce(current, typeof(Transform))) : ((Transform)null)));	
			UnityEngine.Object.Destroy(transform.gameObject);	
			UnityRuntimeServices.Update(enumerator, transform);	
		}
		searchResultGo.SetActive(false);	
	}

	public virtual void CloseLevelUpGroup()
	{
		levelUpGo.SetActive(false);	
	}

	public virtual void ClickBuySearchTime()
	{
		PopupManager.SetCallBack(base.gameObject, "ClickBuySearchTimeListener");	
		// The amount shown is buyTimeCost × 10 without rounding, while the charge rounds up; a
		// buyTimeCost of 1.25 shows 12.5 and charges 13 gems.
		PopupManager.CallPopupTwoButtons(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(CSAskBuyTimes).Replace("{amount}", RuntimeServices.op_Addition(string.Empty, buyTimeCost * 10)), GlobalFormulaForEquipSystem.GetACutFormString(CSYes, "{l}", GlobalOption.langIndex), GlobalFormulaForEquipSystem.GetACutFormString(CSNo, "{l}", GlobalOption.langIndex));	
	}

	public virtual IEnumerator ClickBuySearchTimeListener(string str)
	{
		// Gems are deducted locally and the request is only sent when the answer matches Yes and
		// AddOrConsumeGem returns true.
		if (str == GlobalFormulaForEquipSystem.GetACutFormString(CSYes) && PlayerData.singleTon.AddOrConsumeGem((int)(-Mathf.Ceil(buyTimeCost * 10))))
		{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			form.AddField("times", 10);
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/buy_mopup/", form, resultHash, true));
			if (resultHash.isValid)
			{
				// The server's run count replaces timesLeft; curSearchTime is left unchanged.
				timesLeft = int.Parse(resultHash.hash["remain_times"] as string);
				RefleshIncomeInfo();
			}
		}
	}
}
