/*
 * Drives the growth-plan screen. Server data is put in the static fields, then Start calls
 * switchWindow, which shows either the purchase window or the claim window. Reward rows are keyed
 * by level, starting at 20 and going up in steps of 5, so row index n maps to level n*5+20 and
 * level L maps back to index L/5-4. ReceiveLevelReward and Buy send requests and, when the result
 * is valid, update the buttons and the shared static state without reloading from the server. The
 * reward lookups assume marshal_award has an entry for every row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class GrowthPlanMessager : MonoBehaviour
{
	/// <summary>
	/// The first instance that wakes up is kept; any later one destroys its own GameObject. The
	/// instance is not kept across scene loads.
	/// </summary>
	[NonSerialized]
	public static GrowthPlanMessager singleTon;

	/// <summary>
	/// Keys are level strings ("20", "25", …). Each value is an Array whose first element is itself
	/// an Array of [type, amount].
	/// </summary>
	[NonSerialized]
	public static Hashtable marshal_award;

	/// <summary>
	/// Levels already claimed on the server, stored as strings; InitButton parses each with
	/// int.Parse.
	/// </summary>
	[NonSerialized]
	public static Array marshal_recv;

	[NonSerialized]
	public static string marshal_status;

	/// <summary>
	/// Levels claimed during this session, stored as ints. Being static, it outlives the screen
	/// instance and is counted together with marshal_recv.
	/// </summary>
	[NonSerialized]
	public static Array myTempLingQu = new Array();

	public UILabel[] labels;

	public UISprite[] buttonBG;

	public UILabel[] buttonLabel;

	public Transform[] IconShowTF;

	public UILabel[] NoBuyLabels;

	public UILabel[] NoBuyButtonLabel;

	public Transform[] NoBuyIconShowTF;

	public UILabel chongZhiLabel;

	public UILabel gouMaiLabel;

	public UILabel mainLabel;

	public GameObject noBuyPlanWindow;

	public GameObject buyPlanWindow;

	public virtual void Awake()
	{
		if (!singleTon)
		{
			singleTon = this;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public virtual void Start()
	{
		switchWindow();
	}

	/// <summary>
	/// Does nothing while marshal_status is null. "false" in any letter case shows the purchase
	/// window; any other value shows the claim window.
	/// </summary>
	public virtual void switchWindow()
	{
		if (marshal_status != null)
		{
			if (marshal_status.ToLower() == "false")
			{
				NoBuyInitLabelAndButton();
				noBuyPlanWindow.SetActive(true);
				buyPlanWindow.SetActive(false);
			}
			else
			{
				InitLabel();
				InitButton();
				noBuyPlanWindow.SetActive(false);
				buyPlanWindow.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Returns true only when server claims plus session claims total exactly 9. A duplicate level
	/// in both lists would still count twice.
	/// </summary>
	public static bool WhetherCloseGrowthPlanScreen()
	{
		bool result;
		if (marshal_recv.Count + myTempLingQu.Count != 9)
		{
			result = false;
		}
		else
		{
			result = true;
		}

		return result;
	}

	public virtual void NoBuyInitLabelAndButton()
	{
		chongZhiLabel.text = LocLang.GetLocString("GeneralGrowthPlan_chongZhi");
		gouMaiLabel.text = LocLang.GetLocString("GeneralGrowthPlan_gouMai");
		// Fills {1}, {2} and {3} with NGUI colour-tagged text. The 1388 shown here is the same
		// figure Buy deducts in gems.
		string text = LocLang.GetLocString("GeneralGrowthPlan_mainLabel").Replace("{1}", RuntimeServices.op_Addition(RuntimeServices.op_Addition("[FEDF1A]", "1388"), "[-]"));
		text = text.Replace("{2}", RuntimeServices.op_Addition(RuntimeServices.op_Addition("[FEDF1A]", "5888"), "[-]"));
		mainLabel.text = text.Replace("{3}", RuntimeServices.op_Addition(RuntimeServices.op_Addition("[FEDF1A]", "VIP2"), "[-]"));
		// Previews each reward row with a greyed button label. The loop runs over
		// NoBuyLabels.Length, so NoBuyButtonLabel and NoBuyIconShowTF need at least as many
		// entries.
		if (marshal_award != null)
		{
			int num = 0;
			int num2 = NoBuyLabels.Length;
			while (num < num2)
			{
				NoBuyButtonLabel[num].text = LocLang.GetLocString("yao_7DayLingQu");
				NoBuyButtonLabel[num].color = Color.gray;
				// Example: row 2 reads key "30" (2*5+20).
				Array array = marshal_award[(num * 5 + 20).ToString()] as Array;
				Array array2 = array[0] as Array;
				// Only gem rewards get a text line; other types leave the label empty and rely on
				// the icon alone.
				if (RuntimeServices.EqualityOperator(array2[0], "gem"))
				{
					string locString = LocLang.GetLocString("GeneralGrowthPlan_dengJiJiangLi").Replace("{1}", (num * 5 + 20).ToString());
					NoBuyLabels[num].text = locString.Replace("{2}", array2[1] as string);
				}
				else
				{
					NoBuyLabels[num].text = string.Empty;
				}

				GenricIcon genricIcon = null;
				// An icon is built only when the reward entry has exactly two elements, type and
				// amount.
				if (array2.length == 2)
				{
					genricIcon = GenricIcon.IntiAnIcon(NoBuyIconShowTF[num]);
					genricIcon.IntiFromWebFormat(array2[0].ToString(), array2[1].ToString(), true);
					genricIcon.info.gameObject.transform.localScale = new Vector3(18f, 18f, 1f);
				}

				num++;
			}
		}
	}

	/// <summary>
	/// Same lookup as the purchase preview, but writes into the claim window's labels and icon
	/// slots.
	/// </summary>
	public virtual void InitLabel()
	{
		if (marshal_award != null)
		{
			int num = 0;
			int num2 = labels.Length;
			while (num < num2)
			{
				Array array = marshal_award[(num * 5 + 20).ToString()] as Array;
				Array array2 = array[0] as Array;
				if (RuntimeServices.EqualityOperator(array2[0], "gem"))
				{
					string locString = LocLang.GetLocString("GeneralGrowthPlan_dengJiJiangLi").Replace("{1}", (num * 5 + 20).ToString());
					labels[num].text = locString.Replace("{2}", array2[1] as string);
				}
				else
				{
					labels[num].text = string.Empty;
				}

				GenricIcon genricIcon = null;
				if (array2.length == 2)
				{
					genricIcon = GenricIcon.IntiAnIcon(IconShowTF[num]);
					genricIcon.IntiFromWebFormat(array2[0].ToString(), array2[1].ToString(), true);
					genricIcon.info.gameObject.transform.localScale = new Vector3(18f, 18f, 1f);
				}

				num++;
			}
		}
	}

	/// <summary>
	/// Works in three passes, and their order matters. First, each button is enabled when the
	/// player's level reaches the row's level. Then the server claims and then the session claims
	/// overwrite those rows as already claimed. Skipping the later passes would make claimed
	/// rewards clickable again.
	/// </summary>
	public virtual void InitButton()
	{
		if (marshal_recv != null)
		{
			int num = 0;
			int num2 = buttonBG.Length;
			while (num < num2)
			{
				// Example: at player level 32, rows 0–2 (levels 20, 25, 30) are claimable and row
				// 3 (level 35) is not.
				if (num * 5 + 20 <= PlayerData.singleTon.playerLevel)
				{
					buttonBG[num].spriteName = "smallbutton_red";
					buttonBG[num].gameObject.collider.enabled = true;
					buttonLabel[num].text = LocLang.GetLocString("yao_7DayLingQu");
					buttonLabel[num].color = Color.white;
				}
				else
				{
					buttonBG[num].spriteName = "smallbutton_blue";
					buttonBG[num].gameObject.collider.enabled = false;
					buttonLabel[num].text = LocLang.GetLocString("yao_7DayWeiDaDao");
					buttonLabel[num].color = Color.gray;
				}

				num++;
			}

			int num3 = 0;
			int length = marshal_recv.length;
			while (true)
			{
				if (num3 < length)
				{
					// Level to row: 35/5-4 = 3. A level outside the row range would index past the
					// arrays.
					int num4 = int.Parse(marshal_recv[num3] as string);
					buttonBG[num4 / 5 - 4].spriteName = "smallbutton_blue";
					buttonBG[num4 / 5 - 4].gameObject.collider.enabled = false;
					buttonLabel[num4 / 5 - 4].text = LocLang.GetLocString("yao_7DayYiLingQu");
					buttonLabel[num4 / 5 - 4].color = Color.gray;
					num3++;
					continue;
				}

				int num5 = 0;
				int length2 = myTempLingQu.length;
				while (true)
				{
					if (num5 < length2)
					{
						int num6 = RuntimeServices.UnboxInt32(myTempLingQu[num5]);
						buttonBG[num6 / 5 - 4].spriteName = "smallbutton_blue";
						buttonBG[num6 / 5 - 4].gameObject.collider.enabled = false;
						buttonLabel[num6 / 5 - 4].text = LocLang.GetLocString("yao_7DayYiLingQu");
						buttonLabel[num6 / 5 - 4].color = Color.gray;
						num5++;
						continue;
					}

					break;
				}

				break;
			}
		}
	}

	/// <summary>
	/// Sends the level to activity/marshal_recv/ and waits for the reply. Only a valid result
	/// changes the UI.
	/// </summary>
	public virtual IEnumerator ReceiveLevelReward(int level)
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("marshal_lv", level.ToString());
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("activity/marshal_recv/", form, resultHash, true));
		if (resultHash.isValid)
		{
			buttonBG[level / 5 - 4].spriteName = "smallbutton_blue";
			buttonBG[level / 5 - 4].gameObject.collider.enabled = false;
			buttonLabel[level / 5 - 4].text = LocLang.GetLocString("yao_7DayYiLingQu");
			buttonLabel[level / 5 - 4].color = Color.gray;
			// Records the claim locally so InitButton and WhetherCloseGrowthPlanScreen count it
			// without refetching marshal_recv.
			myTempLingQu.Add(level);
		}
	}

	/// <summary>
	/// Players below VIP level 2 get a one-button popup and nothing else happens.
	/// </summary>
	public virtual IEnumerator Buy()
	{
		if (PlayerData.singleTon.playerVipLevel < 2)
		{
			PopupManager.SetCallBack(base.gameObject, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, RuntimeServices.op_Addition("VIP2", LocLang.GetLocString("GeneralGrowthPlan_gouMaiTiaoJian")), LocLang.GetLocString("GeneralGrowthPlan_queDing"));
		}

		else if (PlayerData.singleTon.AddOrConsumeGem(-1388))
		{
			// Runs only after AddOrConsumeGem(-1388) returns true. The gems are consumed before
			// the request is sent.
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("activity/marshal_buy/", form, resultHash, true));
			if (resultHash.isValid)
			{
				// Marks the plan as bought locally, so switchWindow swaps to the claim window
				// without reloading status.
				marshal_status = "True";
				switchWindow();
			}
		}
	}

	public virtual void ChongZhi()
	{
		PlayerData.singleTon.PopupIapWindow();
	}

	public virtual void Main()
	{
	}
}
