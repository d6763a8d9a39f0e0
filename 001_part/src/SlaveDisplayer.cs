/*
 * Shows one player of a list and runs its button. Inti stores the FriendData that OnClickBut1
 * later sends, so it must run first. With listType 0 a click spends battle energy, fetches the
 * player's tanks and formation and loads MainGame; with 1 it sends a help request and then
 * disables the button.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SlaveDisplayer : MonoBehaviour
{
	public int listType;

	public FriendData myFd;

	public UISprite avatarSprite;

	public UILabel nameLabel;

	public UILabel infoLabel1;

	public UILabel infoLabel2;

	public UILabel infoLabel3;

	public GameObject line2;

	public UILabel costLabel;

	public UILabel attackLabel;

	public Collider btnGo;

	/// <summary>
	/// Each text sits either side of {l}, which is passed with GlobalOption.langIndex to
	/// GetACutFormString.
	/// </summary>
	public static string CSLevel = "Lv{l}等级";

	public static string CSBattleRank = "Power{l}战斗力";

	public static string CSSlaveStatus = "Status{l}状态";

	public static string CSFree = "Free{l}自由";

	public static string CSCaptured = "Captured{l}占领";

	public static string CSPvpXp = "Honor Points: {l}击败可得荣誉: ";

	public static string CSOccupyCost = "Fuel Cost: {num}{l}消耗 {num}";

	public static string CSScore = "Score{l}积分";

	public static string CSAttack = "Attack{l}进攻";

	public virtual void Inti(FriendData fd)
	{
		myFd = fd;
		nameLabel.text = fd.nickName;
		infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLevel, "{l}", GlobalOption.langIndex) + "\n" + fd.level;
		infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSBattleRank, "{l}", GlobalOption.langIndex) + "\n" + fd.bp;
		if (listType == 0)
		{
			costLabel.text = "弹药 " + GrabSlaveManager.fightBP;
			// A nonzero fd.role marks the player captured and is printed after that text; [00ff00]
			// and [-] are the label's colour markup.
			infoLabel3.text = GlobalFormulaForEquipSystem.GetACutFormString(CSSlaveStatus, "{l}", GlobalOption.langIndex) +
			                  "\n[00ff00]" +
			                  ((fd.role != 0)
				                  ? GlobalFormulaForEquipSystem.GetACutFormString(CSCaptured, "{l}",
					                  GlobalOption.langIndex) + fd.role
				                  : GlobalFormulaForEquipSystem.GetACutFormString(CSFree, "{l}", GlobalOption.langIndex)) +
			                  "[-]";
			attackLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSAttack, "{l}", GlobalOption.langIndex);
		}
		else if (listType == 1)
		{
			costLabel.text = string.Empty;
			infoLabel3.text = string.Empty;
			line2.SetActive(false);
			attackLabel.text = "求救";
			int num = 0;
			// localPosition is a struct, so the copy is changed and assigned back, moving the
			// button text to y = 0.
			Vector3 val = attackLabel.gameObject.transform.localPosition;
			val.y = (float)num;
			attackLabel.gameObject.transform.localPosition = val;
		}

		// Avatar 0 gives sprite "01", avatar 4 gives "05".
		avatarSprite.spriteName = "0" + (fd.avatar + 1);
		// Eight digit padding (rank 42 becomes "00000042") makes the names compare in rank order
		// as text.
		base.gameObject.name = fd.rank.ToString("00000000");
	}

	public virtual IEnumerator OnClickBut1()
	{
		WWWForm form = null;
		NetDataHash resultHash = null;
		if (listType == 0)
		{
			// When the energy can't be paid the method ends with no request.
			if (PlayerData.singleTon.AddOrConsumeBattleEnergy((float)(-GrabSlaveManager.fightBP)))
			{
				// These globals stay set even if the reply is invalid and no scene loads.
				GlobalOption.gameMode = 20;
				GlobalOption.selectedFriend = myFd;
				GlobalOption.setup1 = string.Empty + GrabSlaveManager.clickedGrabFactoryIndex;
				form = new WWWForm();
				form.AddField("fid", myFd.userID);
				resultHash = new NetDataHash();
				yield return StartCoroutine(NetDatatransformer.singleTon.SendData("friend/equip/", form, resultHash, true));
				if (resultHash.isValid)
				{
					Hashtable h = resultHash.hash["tanks"] as Hashtable;
					string s = resultHash.hash["formation"] as string;
					myFd.SetBattleData(h, s, resultHash.hash);
					StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
				}
			}
		}
		else if (listType == 1)
		{
			form = new WWWForm();
			resultHash = new NetDataHash();
			form.AddField("fid", myFd.userID);
			yield return StartCoroutine(
				NetDatatransformer.singleTon.SendData("occupy/help_slave/", form, resultHash, true));
			if (resultHash.isValid)
			{
				// Disabling the collider stops further clicks.
				attackLabel.text = "已求救";
				attackLabel.color = Color.gray;
				btnGo.enabled = false;
			}
		}
	}

	public virtual void Main()
	{
	}
}
