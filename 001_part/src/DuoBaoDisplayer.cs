/*
 * Shows one opponent row built from a SeizeEquip and starts a loot battle against that opponent.
 * Inti stores uid and job and fills in the labels. OnButClick first spends 2 battle energy. While
 * Timer.freewar is positive and the uid lacks "r_", it then asks for confirmation through a
 * two-button popup, whose answer comes back to AskChangeCDTime. QiangDuoAttack sets GlobalOption
 * for game mode 32, posts enemy_id to the server, and on a valid reply loads the enemy's battle
 * data and then the MainGame scene.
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
public class DuoBaoDisplayer : MonoBehaviour
{
	public UISprite avateSprite;
	
	public UILabel infoLable1;
	
	public UILabel infoLable2;
	
	public UILabel nameLable;
	
	public UILabel qiangDuoLable;
	
	private string uid;
	
	private int job;
	
	public virtual void Inti(SeizeEquip se)
	{
		uid = se.uid;
		job = se.job;
		// The sprite name is "0" followed by avatar + 1; for example, avatar 2 gives "03".
		avateSprite.spriteName = RuntimeServices.op_Addition("0", se.avatar + 1);
		qiangDuoLable.text = LocLang.GetLocString("DuoBao_qiangDuo");
		nameLable.text = se.nameLabel;
		infoLable1.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("DuoBao_lv"), "\n"), se.lv.ToString());
		// show "1" gives uncoloured text, "2" gives one colour and any other value another; "[-]"
		// closes the NGUI colour tag.
		if (se.show == "1")
		{
			infoLable2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("DuoBao_gaiLu"), "\n"), LocLang.GetLocString("DuoBao_di"));
		}
		else if (se.show == "2")
		{
			infoLable2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("DuoBao_gaiLu"), "\n"), "[4159FF]"), LocLang.GetLocString("DuoBao_jiaoGao")), "[-]");
		}
		else
		{
			infoLable2.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LocLang.GetLocString("DuoBao_gaiLu"), "\n"), "[EE01CB]"), LocLang.GetLocString("DuoBao_gao")), "[-]");
		}
	}
	
	public virtual void OnButClick()
	{
		// If the energy cannot be spent, nothing further happens.
		if (PlayerData.singleTon.AddOrConsumeBattleEnergy(-2f))
		{
			if (!(Timer.freewar <= 0))
			{
				// A uid containing "r_" skips the confirmation popup and attacks at once.
				if (uid.Contains("r_"))
				{
					StartCoroutine(QiangDuoAttack());
				}
				else
				{
					PopupManager.SetCallBack(gameObject, "AskChangeCDTime");
					PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("DuoBao_zhongZhiTiShi"), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
				}
			}
			else
			{
				StartCoroutine(QiangDuoAttack());
			}
		}
	}
	
	public virtual void AskChangeCDTime(string str)
	{
		// The popup returns the label of the chosen button, so only the localized Yes text starts
		// the attack.
		if (str == LocLang.GetLocString("_Yes"))
		{
			StartCoroutine(QiangDuoAttack());
		}
	}
	
	public virtual IEnumerator QiangDuoAttack()
	{
		FriendData fd = new FriendData();
		fd.userID = uid;
		fd.faction = job;
		GlobalOption.gameMode = 32;
		GlobalOption.selectedFriend = fd;
		GlobalOption.setup1 = DuoBaoManager.myChipID;
		WWWForm form = new WWWForm();
		form.AddField("enemy_id", fd.userID);
		NetDataHash resultHash = new NetDataHash();
		// Waits for the request to finish before resultHash is read.
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("activity/loot/preprocess/", form, resultHash, true));
		if (resultHash.isValid)
		{
			// The reply must hold an "enemy" table with "tanks" and "formation"; a missing entry
			// gives null through the "as" casts.
			fd.SetBattleData((resultHash.hash["enemy"] as Hashtable)["tanks"] as Hashtable, (resultHash.hash["enemy"] as Hashtable)["formation"] as string, resultHash.hash["enemy"] as Hashtable);
			StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("MainGame"));
			DuoBaoManager.attackScreenReturn = true;
		}
	}
	
	public virtual void Main()
	{
	}
}
