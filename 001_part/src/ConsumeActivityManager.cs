/*
 * Shows a spending-reward list. The manager reads the spend total, the claimed thresholds and the
 * reward table from the static HappeningsManager fields and builds one ConsumeAward per table
 * entry. A coroutine then clears a UI table and refills it with ConsumeAwardDisplayer rows. Each
 * row compares the shared spend total with its threshold to pick an enabled or disabled button,
 * then marks itself claimed if its threshold is in the server's recv list or in the static
 * myTempAlreadyReceiveAward list. Claiming posts the threshold to the server and, on success, adds
 * it to that static list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[Serializable]
public class ConsumeActivityManager : MonoBehaviour
{
	[NonSerialized]
	public static ConsumeActivityManager singleTon;
	public List<ConsumeAward> ConsumeAwardDatas;
	public Vector3 consumeAwardPanelPosition;
	public Transform consumeAwardRoot;
	public UITable consumeAwardTable;
	public UIPanel consumeAwardPanel;
	public ConsumeAwardDisplayer consumeAwardPrefab;
	public UILabel timeLable;
	public UILabel mainMesLable;
	/// <summary>
	/// Server-reported spend plus tempConsumeGem; every displayer row compares its ConsumeNum
	/// against this value.
	/// </summary>
	public int spend;
	public UnityScript.Lang.Array recv;
	/// <summary>
	/// Gems spent since the server total was read; InitIconAndButton adds them on top of it, and
	/// ClearTemp resets them to zero.
	/// </summary>
	[NonSerialized]
	public static int tempConsumeGem;
	public ConsumeActivityManager()
	{
		ConsumeAwardDatas = new List<ConsumeAward>();
		recv = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// Thresholds claimed during this session; because it is static it outlives the panel, so
	/// rebuilt rows still show as claimed.
	/// </summary>
	[NonSerialized]
	public static List<string> myTempAlreadyReceiveAward = new List<string>();
	public virtual void Start()
	{
		// The first instance becomes the shared singleTon that every displayer row reads; any
		// later instance destroys its GameObject.
		if (!(bool)singleTon)
		{
			singleTon = this;
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		// Stored once so that ConsumeAwardList can return the scrolled panel to its starting place
		// after each rebuild.
		consumeAwardPanelPosition = consumeAwardPanel.transform.localPosition;
		InitIconAndButton();
	}

	public static void ClearTemp()
	{
		tempConsumeGem = 0;
	}

	public virtual void InitIconAndButton()
	{
		mainMesLable.text = LocLang.GetLocString("ConsumeAward_mainText");
		// Replacing '-' before '/' matters: 'a-b/c-d' becomes 'a.b-c.d', whereas the reverse order
		// would turn every separator into '.'.
		timeLable.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("ConsumeAward_time"), " "), HappeningsManager.acc_consume_time.Replace("-", ".").Replace("/", "-"));
		if (HappeningsManager.consume_actv != null)
		{
			if (HappeningsManager.consume_actv.ContainsKey((object)"spend"))
			{
				// Example: a server spend of "300" with tempConsumeGem 50 gives spend 350.
				spend = int.Parse(HappeningsManager.consume_actv["spend"] as string);
				spend += tempConsumeGem;
			}
			if (HappeningsManager.consume_actv.ContainsKey((object)"recv"))
			{
				recv = HappeningsManager.consume_actv["recv"] as UnityScript.Lang.Array;
			}
		}
		// Cleared so that repeated calls rebuild the list instead of appending duplicate entries.
		ConsumeAwardDatas.Clear();
		if (HappeningsManager.consume_award != null)
		{
			foreach (DictionaryEntry item_ in HappeningsManager.consume_award)
			{
				ConsumeAward consumeAward = new ConsumeAward();
				consumeAward.ConsumeAwardNew(item_.Key as string, item_.Value as UnityScript.Lang.Array);
				ConsumeAwardDatas.Add(consumeAward);
			}
		}
		StartCoroutine_Auto(ConsumeAwardList());
	}

	public virtual IEnumerator ConsumeAwardList()
	{
		ConsumeAwardDisplayer newDisplay = null;
		// Destroy takes effect only at the end of the frame, so the yield below lets the old rows
		// disappear before new rows are added and the table repositions.
		foreach (Transform child in consumeAwardRoot)
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
		yield return null;
		foreach (ConsumeAward Data in ConsumeAwardDatas)
		{
			newDisplay = (ConsumeAwardDisplayer)UnityEngine.Object.Instantiate(consumeAwardPrefab);
			newDisplay.transform.parent = consumeAwardRoot;
			newDisplay.Init(Data);
			newDisplay.gameObject.SetActive(true);
		}
		// Restores the stored position and zeroes the clip offset so the list shows from its start
		// rather than where it was last scrolled.
		consumeAwardPanel.transform.localPosition = consumeAwardPanelPosition;
		int intValue = 0;
		float f2 = intValue;
		Vector4 vector2 = consumeAwardPanel.clipRange;
		vector2.y = f2;
		consumeAwardPanel.clipRange = vector2;
		int intValue2 = 0;
		float f4 = intValue2;
		Vector4 vector4 = consumeAwardPanel.clipRange;
		vector4.x = f4;
		consumeAwardPanel.clipRange = vector4;
		consumeAwardTable.Reposition();
	}

	/// <summary>
	/// Gems are counted only while a consume activity is known, and the total is applied the next
	/// time InitIconAndButton runs.
	/// </summary>
	public static void UpDateConsumeGem(int consumeGem)
	{
		if (HappeningsManager.consume_actv != null)
		{
			tempConsumeGem += consumeGem;
		}
	}
}

[Serializable]
public class ConsumeAwardDisplayer : MonoBehaviour
{
	public Transform[] iconShowTF;
	public UILabel buttonLabel;
	public UISprite buttonBG;
	public UILabel label;
	/// <summary>
	/// Threshold as text; it is sent to the server as the "spend" field and stored in the claimed
	/// list.
	/// </summary>
	private string ReceiveAwardStr;
	public ConsumeAwardDisplayer()
	{
	}

	public virtual void Init(ConsumeAward consumeAward)
	{
		ReceiveAwardStr = consumeAward.ConsumeNum.ToString();
		// Zero-padding to nine digits gives every row a name of equal length, so name order
		// matches threshold order: 500 becomes "000000500" and sorts before "000001000".
		gameObject.name = consumeAward.ConsumeNum.ToString("000000000");
		label.text = LocLang.GetLocString("ConsumeAward_xiaoFei").Replace("{1}", consumeAward.ConsumeNum.ToString());
		// Example: spend 350 with threshold 500 takes the else branch, which appends "(350/500)"
		// wrapped in NGUI red colour markup and disables the button's collider.
		if (ConsumeActivityManager.singleTon.spend >= consumeAward.ConsumeNum)
		{
			label.text = RuntimeServices.op_Addition(label.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("(", "[00ff00]"), (object)ConsumeActivityManager.singleTon.spend), "/"), (object)consumeAward.ConsumeNum), "[-]"), ")"));
			buttonBG.spriteName = "smallbutton_red";
			buttonBG.gameObject.collider.enabled = true;
			buttonLabel.text = LocLang.GetLocString("yao_7DayLingQu");
			buttonLabel.color = Color.white;
		}
		else
		{
			label.text = RuntimeServices.op_Addition(label.text, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("(", "[ff0000]"), (object)ConsumeActivityManager.singleTon.spend), "/"), (object)consumeAward.ConsumeNum), "[-]"), ")"));
			buttonBG.spriteName = "smallbutton_blue";
			buttonBG.gameObject.collider.enabled = false;
			buttonLabel.text = LocLang.GetLocString("yao_7DayWeiDaDao");
			buttonLabel.color = Color.gray;
		}
		UnityScript.Lang.Array iconArray = consumeAward.IconArray;
		// Icons fill the iconShowTF slots by index; an entry that is not a two-element array
		// leaves its slot empty.
		for (int i = 0; i < iconArray.length; i++)
		{
			UnityScript.Lang.Array IconConfig = iconArray[i] as UnityScript.Lang.Array;
			GenricIcon Icon = null;
			if (IconConfig.length == 2)
			{
				Icon = GenricIcon.IntiAnIcon(iconShowTF[i]);
				Icon.IntiFromWebFormat(IconConfig[0].ToString(), IconConfig[1].ToString(), true);
				Icon.info.gameObject.transform.localScale = new Vector3(18, 18, 1);
			}
		}
		// The claimed checks run after the threshold check, so a claimed row shows as claimed and
		// disabled even when spend still meets its threshold.
		if (ConsumeActivityManager.singleTon.recv.length != 0)
		{
			UnityScript.Lang.Array array = ConsumeActivityManager.singleTon.recv;
			for (int j = 0; j < array.length; j++)
			{
				if (RuntimeServices.EqualityOperator(consumeAward.ConsumeNum.ToString(), array[j]))
				{
					buttonBG.spriteName = "smallbutton_blue";
					buttonBG.gameObject.collider.enabled = false;
					buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");
					buttonLabel.color = Color.gray;
				}
			}
		}
		// Covers rewards claimed after the server's recv list was loaded.
		if (ConsumeActivityManager.myTempAlreadyReceiveAward.Count != 0)
		{
			List<string> myTempAlreadyReceiveAward = ConsumeActivityManager.myTempAlreadyReceiveAward;
			for (int k = 0; k < myTempAlreadyReceiveAward.Count; k++)
			{
				if (consumeAward.ConsumeNum.ToString() == myTempAlreadyReceiveAward[k])
				{
					buttonBG.spriteName = "smallbutton_blue";
					buttonBG.gameObject.collider.enabled = false;
					buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");
					buttonLabel.color = Color.gray;
				}
			}
		}
	}

	public virtual IEnumerator ReceiveConsumeAward()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("spend", ReceiveAwardStr);
		// Waits for the request to complete before resultHash is inspected.
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("activity/consume/award/", form, resultHash, true));
		if (resultHash.isValid)
		{
			// If rc contains either the expired or the cannot-receive code, a one-button popup
			// appears and the row stays unchanged.
			if (resultHash.hash.ContainsKey((object)"rc"))
			{
				if ((resultHash.hash["rc"] as string).Contains("ActvExpired"))
				{
					PopupManager.SetCallBack(null, string.Empty);
					PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ConsumeAward_ActvExpired"), "OK");
					yield break;
				}
				if ((resultHash.hash["rc"] as string).Contains("CannotReceived"))
				{
					PopupManager.SetCallBack(null, string.Empty);
					PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ConsumeAward_CannotReceived"), "OK");
					yield break;
				}
			}
			buttonBG.spriteName = "smallbutton_blue";
			buttonBG.gameObject.collider.enabled = false;
			buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");
			buttonLabel.color = Color.gray;
			// Recorded in the static list so that a rebuilt list keeps this row claimed.
			ConsumeActivityManager.myTempAlreadyReceiveAward.Add(ReceiveAwardStr);
		}
	}
}
