/*
 * Runs the seven-day sign-in reward window. The static ward and continuum hold server data.
 * initButtonAndIcon turns them into button states and reward icons, and the button sprite name
 * doubles as the claimable state. RedPoidShow counts red buttons to set or clear the "7daygift"
 * warning. daySelect claims a day on the server and records it in myTempAlreadyReceiveDays, so
 * later rebuilds keep it shown as claimed. updataDayValue advances the current day. The single
 * instance survives scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class QianDaoJiangLiMessage : MonoBehaviour
{
	[NonSerialized]
	public static QianDaoJiangLiMessage singleTon;

	/// <summary>
	/// Keys are day strings "1", "2", …. Each value is a Hashtable with optional "ctp1".."ctp4"
	/// type keys and the matching "cont1".."cont4" content keys.
	/// </summary>
	[NonSerialized]
	public static Hashtable ward;

	/// <summary>
	/// Element 0 is the current day, coerced to a string and parsed. Element 1, when not null, is
	/// the Array of days already claimed.
	/// </summary>
	[NonSerialized]
	public static Array continuum;

	public GameObject myCamera;

	public UILabel[] dayLabel;

	public UILabel topLabel;

	public UILabel downLabel;

	public UISprite[] buttonBG;

	public UILabel[] buttonLabel;

	public List<IconShowTF> IconList;

	/// <summary>
	/// Days claimed in this session. They are applied after the server list, so they override it.
	/// </summary>
	public Array myTempAlreadyReceiveDays;

	public int nowDayValue;

	public Array AlreadyReceiveDays;

	/// <summary>
	/// Read counter: continuum is copied into nowDayValue and AlreadyReceiveDays only while this is
	/// 0. Later rebuilds keep the locally advanced day.
	/// </summary>
	public int Frequency;

	public UIScrollBar scrollBarValue;

	public QianDaoJiangLiMessage()
	{
		IconList = new List<IconShowTF>();
		myTempAlreadyReceiveDays = new Array();
		AlreadyReceiveDays = new Array();
	}

	/// <summary>
	/// Keeps the first instance across scene loads and destroys any duplicate.
	/// </summary>
	public virtual void Awake()
	{
		if (!singleTon)
		{
			singleTon = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public virtual void initLable()
	{
		topLabel.text = LocLang.GetLocString("yao_7DayQianDaoJiangLi");
		downLabel.text = LocLang.GetLocString("yao_7DayZhuShi");
		int num = 0;
		while (num < dayLabel.Length)
		{
			dayLabel[num].text = LocLang.GetLocString("yao_7DayQianDao").Replace("{1}", (num + 1).ToString());
			num++;
		}
	}

	public virtual IEnumerator openRewardWindow()
	{
		initLable();
		initButtonAndIcon();
		myCamera.SetActive(true);
		// Waits one frame after enabling the camera. Then, if the current day is past 4, the
		// scroll bar moves to its end (value 1).
		yield return null;
		if (nowDayValue > 4)
		{
			scrollBarValue.scrollValue = 1f;
		}
	}

	public virtual void updataDayValue()
	{
		// The day is capped at 7. At 7, removing the session claim for day 7 lets that button turn
		// claimable again on the next rebuild, unless the server list also holds 7.
		if (nowDayValue == 7)
		{
			nowDayValue = 7;
			myTempAlreadyReceiveDays.Remove((object)7);
		}

		else
		{
			nowDayValue++;
		}

		RedPoidShow();
	}

	public virtual void closeRewardWindow()
	{
		myCamera.SetActive(false);
	}

	/// <summary>
	/// Rebuilds every button first, so the count reflects the current state. It then raises the
	/// warning if at least one button is red, and removes it otherwise.
	/// </summary>
	public virtual void RedPoidShow()
	{
		int num = 0;
		initButtonAndIcon();
		int num2 = 0;
		int num3 = buttonBG.Length;
		while (num2 < num3)
		{
			if (buttonBG[num2].spriteName == "smallbutton_red")
			{
				num++;
			}
			num2++;
		}

		if (num != 0)
		{
			WarningManager.AddWarning("7daygift", string.Empty, 0, 0.0, string.Empty);
		}
		else
		{
			WarningManager.RemoveWarning("7daygift");
		}
	}

	/// <summary>
	/// Sets the buttons for days 1..nowDayValue, then applies session claims, then marks days past
	/// the current one as not reached. After that it clears and rebuilds the reward icons.
	/// nowDayValue must not exceed the number of buttons.
	/// </summary>
	public virtual void initButtonAndIcon()
	{
		int num;
		if (continuum != null)
		{
			if (Frequency == 0)
			{
				nowDayValue = int.Parse((string)RuntimeServices.Coerce(continuum[0], typeof(string)));
				if (!RuntimeServices.EqualityOperator(continuum[1] as Array, null))
				{
					AlreadyReceiveDays = continuum[1] as Array;
				}

				Frequency++;
			}

			// With no server claims, every day up to the current one is claimable.
			if (AlreadyReceiveDays.length == 0)
			{
				int num2 = 1;
				int num3 = nowDayValue;
				while (num2 <= num3)
				{
					buttonBG[-1 + num2].spriteName = "smallbutton_red";
					buttonLabel[-1 + num2].text = LocLang.GetLocString("yao_7DayLingQu");
					buttonLabel[-1 + num2].color = Color.white;
					buttonBG[-1 + num2].gameObject.collider.enabled = true;
					num2++;
				}
			}
			else
			{
				int num4 = 1;
				int num5 = nowDayValue;
				while (true)
				{
					if (num4 > num5)
					{
						break;
					}

					// Scans the claimed list for this day. Each non-matching entry sets it red; a
					// match sets it blue and stops the scan, so any match wins. Example: claimed
					// [2] and day 3 gives day 1 red, day 2 blue and day 3 red.
					int num6 = 0;
					int length = AlreadyReceiveDays.length;
					while (true)
					{
						if (num6 < length)
						{
							num = int.Parse(((object)AlreadyReceiveDays[num6]).ToString());
							if (num4 != num)
							{
								buttonBG[-1 + num4].spriteName = "smallbutton_red";
								buttonLabel[-1 + num4].text = LocLang.GetLocString("yao_7DayLingQu");
								buttonLabel[-1 + num4].color = Color.white;
								buttonBG[-1 + num4].gameObject.collider.enabled = true;
								num6++;
								continue;
							}

							buttonBG[-1 + num4].spriteName = "smallbutton_blue";
							buttonBG[-1 + num4].gameObject.collider.enabled = false;
							buttonLabel[-1 + num4].text = LocLang.GetLocString("yao_7DayYiLingQu");
							buttonLabel[-1 + num4].color = Color.gray;
						}

						break;
					}

					num4++;
				}
			}

			// The values are parsed as day numbers and used as day-1 indices, overriding the
			// server-based state.
			int num7;
			if (myTempAlreadyReceiveDays.length != 0)
			{
				int num2 = 0;
				int i = myTempAlreadyReceiveDays.length;
				while (true)
				{
					if (num2 >= i)
					{
						break;
					}

					num7 = int.Parse(((object)myTempAlreadyReceiveDays[num2]).ToString());
					buttonBG[-1 + num7].spriteName = "smallbutton_blue";
					buttonBG[-1 + num7].gameObject.collider.enabled = false;
					buttonLabel[-1 + num7].text = LocLang.GetLocString("yao_7DayYiLingQu");
					buttonLabel[-1 + num7].color = Color.gray;
					num2++;
				}
			}

			// Example: with nowDayValue 3 and seven buttons, indices 3–6 (days 4–7) are set to not
			// reached and disabled.
			int num8 = 0;
			int num9 = buttonBG.Length;
			while (num8 < num9)
			{
				if (num8 > nowDayValue - 1)
				{
					buttonBG[num8].spriteName = "smallbutton_blue";
					buttonBG[num8].gameObject.collider.enabled = false;
					buttonLabel[num8].text = LocLang.GetLocString("yao_7DayWeiDaDao");
					buttonLabel[num8].color = Color.gray;
				}

				num8++;
			}
		}

		// Destroys the existing children of every slot first; without this, repeated rebuilds
		// would stack icons.
		int num10 = 0;
		int num11 = IconList.Count;
		while (num10 < num11)
		{
			int num12 = 0;
			int num13 = IconList[num10].iconSlots.Length;
			while (num12 < num13)
			{
				foreach (Transform item in IconList[num10].iconSlots[num12])
				{
					UnityEngine.Object.Destroy(item.gameObject);
				}

				num12++;
			}

			num10++;
		}

		int num14 = 0;
		int num15 = IconList.Count;
		while (num14 < num15)
		{
			// Assumes ward holds an entry for every day row. A missing key makes hashtable null.
			Hashtable hashtable = ward[(num14 + 1).ToString()] as Hashtable;
			int num16 = 0;
			GenricIcon genricIcon = null;
			int num17 = 1;
			while (num17 <= 4)
			{
				// Icons fill slots in order, skipping absent keys. Example: if only ctp1 and ctp3
				// exist, they go to slots 0 and 1.
				if (hashtable.Contains(RuntimeServices.op_Addition("ctp", num17)))
				{
					genricIcon = GenricIcon.IntiAnIcon(IconList[num14].iconSlots[num16]);
					genricIcon.IntiFromWebFormat((string)RuntimeServices.Coerce(hashtable[RuntimeServices.op_Addition("ctp", num17.ToString())], typeof(string)), (string)RuntimeServices.Coerce(hashtable[RuntimeServices.op_Addition("cont", num17.ToString())], typeof(string)), true);
					genricIcon.info.gameObject.transform.localScale = new Vector3(18f, 18f, 1f);
					num16++;
				}
				num17++;
			}

			num14++;
		}
	}

	/// <summary>
	/// Posts the day to user/continuum_award/. Only a valid result marks the button as claimed.
	/// </summary>
	public virtual IEnumerator daySelect(int dayValue)
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("day", dayValue.ToString());
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("user/continuum_award/", form, resultHash, true));
		if (resultHash.isValid)
		{
			buttonLabel[dayValue - 1].text = LocLang.GetLocString("yao_7DayYiLingQu");
			buttonLabel[dayValue - 1].color = Color.gray;
			buttonBG[dayValue - 1].spriteName = "smallbutton_blue";
			buttonBG[dayValue - 1].gameObject.collider.enabled = false;
			// Records the claim before RedPoidShow rebuilds all buttons, so the rebuild keeps this
			// day shown as claimed.
			myTempAlreadyReceiveDays.Add(dayValue);
			RedPoidShow();
		}
	}

	public virtual void Main()
	{
	}
}
