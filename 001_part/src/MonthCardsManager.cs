/*
 * Drives the month-card panel from static values set elsewhere. month_card holds the card status,
 * the days left and the days until the next purchase is allowed. base_month_card holds a
 * slash-separated price line. Start fills the labels and calls SwitchWindow, and Update reruns
 * Start whenever isPurchaseFinish is set, which Start then clears. LingQu posts a receive request
 * and, on success, marks today as received and greys the claim button.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class MonthCardsManager : MonoBehaviour
{
	[NonSerialized]
	public static MonthCardsManager singleTon;
	[NonSerialized]
	public static UnityScript.Lang.Array month_card = new object[0];
	[NonSerialized]
	public static string base_month_card;
	[NonSerialized]
	public static string tadyWhetherReceive = "No";
	public GameObject byGroup;
	public GameObject immediateByButton;
	public UILabel dayLabel;
	public UILabel moneyLabel;
	public UILabel messageLabel;
	public UILabel buttonLingQuLabel;
	public GameObject LingQuButton;
	public UILabel fastByLabel;
	[NonSerialized]
	public static string whetherByMonthCard;
	[NonSerialized]
	public static bool isPurchaseFinish;
	public string surplusDay;
	public int nextByMonthCardDay;

	public virtual void Awake()
	{
		if (!((UnityEngine.Object) (singleTon)))
			singleTon = this;
		else
			Destroy(this.gameObject);
	}
	
	public virtual void Start()
	{
		if (month_card != null)
		{
			// The status is taken from month_card only while today is still unclaimed, so after a
			// claim it keeps the value LingQu set.
			if (month_card.length >= 1 && tadyWhetherReceive == "No")
				whetherByMonthCard = month_card[0] as string;
			if (month_card.length >= 2)
				surplusDay = month_card[1] as string;
			if (month_card.length >= 3)
				nextByMonthCardDay = int.Parse(month_card[2] as string);
		}
		int dailyAmount = 0;
		if (!string.IsNullOrEmpty(base_month_card))
		{
			// Expects "daily/days/instant/price" as four integers. For example, "10/30/100/25"
			// fills {5} with 10×30+100 = 400.
			string[] parts = base_month_card.Split("/"[0]);
			dailyAmount = int.Parse(parts[0]);
			int cardDays = int.Parse(parts[1]);
			int instantAmount = int.Parse(parts[2]);
			int cardPrice = int.Parse(parts[3]);
			string message = LocLang.GetLocString("MonthCard_mainMessage");
			message = message.Replace("{1}", cardPrice.ToString());
			message = message.Replace("{2}", instantAmount.ToString());
			message = message.Replace("{3}", cardDays.ToString());
			message = message.Replace("{4}", dailyAmount.ToString());
			message = message.Replace("{5}", (dailyAmount * cardDays + instantAmount).ToString());
			messageLabel.text = message;
		}
		// With no base_month_card, the daily amount stays 0 and shows "x0".
		moneyLabel.text = "x" + Convert.ToString(dailyAmount);
		dayLabel.text = LocLang.GetLocString("MonthCard_lastDay").Replace("{1}", surplusDay);
		fastByLabel.text = LocLang.GetLocString("MonthCard_FastBy");
		buttonLingQuLabel.text = LocLang.GetLocString("yao_7DayLingQu");
		SwitchWindow();
		isPurchaseFinish = false;
	}
	
	public virtual void Update()
	{
		if (isPurchaseFinish)
			Start();
	}
	
	public virtual void SwitchWindow()
	{
		// Compares with the text "null", not a null reference: "null" shows only the buy button,
		// "true" enables the claim button, and any other value shows it greyed out.
		if (whetherByMonthCard == "null")
		{
			immediateByButton.SetActive(true);
			byGroup.SetActive(false);
		}
		else
		{
			immediateByButton.SetActive(false);
			byGroup.SetActive(true);
			if (whetherByMonthCard == "true")
			{
				LingQuButton.gameObject.collider.enabled = true;
				buttonLingQuLabel.color = Color.white;
			}
			else
			{
				LingQuButton.gameObject.collider.enabled = false;
				buttonLingQuLabel.color = Color.gray;
			}
		}
	}
	
	/// <summary>
	/// Shows the claim group with an enabled button without changing any static state, so a later
	/// Start recomputes the view from month_card.
	/// </summary>
	public virtual void ByMonthCardSuccess()
	{
		immediateByButton.SetActive(false);
		byGroup.SetActive(true);
		LingQuButton.gameObject.collider.enabled = true;
		buttonLingQuLabel.color = Color.white;
	}
	
	public virtual void ChongZhi()
	{
		// Opens the purchase window only when no waiting days remain.
		if (nextByMonthCardDay <= 0)
			PlayerData.singleTon.PopupIapWindow();
	}
	
	public virtual IEnumerator LingQu()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("activity/recv/month_card/", form, resultHash, true));
		if (resultHash.isValid)
		{
			// Setting "Yes" stops later Start calls from restoring the status from month_card[0],
			// and "false" makes SwitchWindow grey the claim button.
			tadyWhetherReceive = "Yes";
			whetherByMonthCard = "false";
			SwitchWindow();
		}
	}
}
