/*
 * Shows one level-reward row and lets the player claim it. Inti fills in the label, the name and
 * the reward icons, and sets the button to claimable, not reached, or claimed. The claimed state
 * comes from either the static received list or the session list myTempShowLevelInt. OnClickButton
 * posts the level to the server; on success it marks the row as claimed, records the level in the
 * session list and refreshes the warning through RedPoidShow.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using UnityRuntimeServices = UnityScript.Lang.UnityRuntimeServices;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Collections;

[Serializable]
public class LevelAwardDisplayer : MonoBehaviour
{
	public UILabel label;
	
	public UILabel buttonLabel;
	
	public UISprite buttonBG;
	
	public Transform[] iconShowTF;
	
	private int ItemShowLevel;
	
	public virtual void Inti(LevelAward levelAward)
	{
		ItemShowLevel = levelAward.level;
		UnityScript.Lang.Array array = ChongJiJiangLiMessage.received as UnityScript.Lang.Array;
		System.Collections.Generic.List<int> list = ChongJiJiangLiMessage.singleTon.showLevelInt;
		label.text = LocLang.GetLocString("yao_chongJiJiangLi").Replace("{1}", RuntimeServices.op_Addition(RuntimeServices.op_Addition("[3AFFC0]", levelAward.level), "[-]"));
		// Pads levels below 10 with a zero, so level 5 becomes item05 and level 12 becomes item12;
		// name order then follows level order for levels up to 99.
		if (levelAward.level < 10)
		{
			gameObject.name = RuntimeServices.op_Addition("item0", levelAward.level);
		}
		else
		{
			gameObject.name = RuntimeServices.op_Addition("item", levelAward.level);
		}
		// First decides between reachable and not reached; the two loops below can then override
		// either result with the claimed state.
		if (ItemShowLevel <= PlayerData.singleTon.playerLevel)
		{
			buttonBG.spriteName = "smallbutton_red";
			buttonLabel.text = LocLang.GetLocString("yao_7DayLingQu");
			buttonLabel.color = Color.white;
			buttonBG.gameObject.collider.enabled = true;
		}
		else
		{
			buttonBG.spriteName = "smallbutton_blue";
			buttonBG.gameObject.collider.enabled = false;
			buttonLabel.text = LocLang.GetLocString("yao_7DayWeiDaDao");
			buttonLabel.color = Color.gray;
		}
		for (int i = 0; i < array.length; i++)
		{
			// received holds strings, so level 10 matches the entry "10".
			if (RuntimeServices.EqualityOperator(array[i], ItemShowLevel.ToString()))
			{
				buttonBG.spriteName = "smallbutton_blue";
				buttonBG.gameObject.collider.enabled = false;
				buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");
				buttonLabel.color = Color.gray;
			}
		}
		for (int j = 0; j < ChongJiJiangLiMessage.singleTon.myTempShowLevelInt.Count; j++)
		{
			if (levelAward.level == ChongJiJiangLiMessage.singleTon.myTempShowLevelInt[j])
			{
				buttonBG.spriteName = "smallbutton_blue";
				buttonBG.gameObject.collider.enabled = false;
				buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");
				buttonLabel.color = Color.gray;
			}
		}
		UnityScript.Lang.Array iconArray = levelAward.IconArray;
		// Index k also selects iconShowTF[k], so the reward array must have no more entries than
		// there are icon slots; entries that are not two elements long are skipped.
		for (int k = 0; k < iconArray.length; k++)
		{
			UnityScript.Lang.Array array2 = iconArray[k] as UnityScript.Lang.Array;
			GenricIcon genricIcon = null;
			if (array2.length == 2)
			{
				genricIcon = GenricIcon.IntiAnIcon(iconShowTF[k]);
				genricIcon.IntiFromWebFormat(array2[0].ToString(), array2[1].ToString(), true);
				genricIcon.info.gameObject.transform.localScale = new Vector3(18, 18, 1);
			}
		}
	}
	
	public virtual IEnumerator OnClickButton()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("award_lv", ItemShowLevel.ToString());
		// Waits for the server reply before resultHash is checked.
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("activity/level/recv_award/", form, resultHash, true));
		if (resultHash.isValid)
		{
			buttonBG.spriteName = "smallbutton_blue";
			buttonBG.gameObject.collider.enabled = false;
			buttonLabel.text = LocLang.GetLocString("yao_7DayYiLingQu");
			buttonLabel.color = Color.gray;
			// Records the claim locally so that RedPoidShow and later rebuilds of the window treat
			// this level as claimed until ClearTemp runs.
			ChongJiJiangLiMessage.singleTon.myTempShowLevelInt.Add(ItemShowLevel);
			ChongJiJiangLiMessage.singleTon.RedPoidShow();
		}
	}
	
	public virtual void Main()
	{
	}
}
