/*
 * Fills one battle-history row from a server hash and lets the player act on a rescue request from
 * it. Inti reads the other player's name, an event code and an element index, and writes a
 * coloured message for the code. For rescue requests it also shows a button and keeps two user
 * ids. OnClickBut1 then spends battle energy, fetches the target's battle setup and loads the
 * battle scene.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class HistoryDisplayer : MonoBehaviour
{
	public UISprite avatarSprite;

	public UILabel nameLabel;

	public UILabel infoLabel1;

	public GameObject btnGo;

	public UILabel costLabel;

	public static string CSOccupyCost = "Fuel Cost: {num}{l}消耗 {num}";

	/// <summary>
	/// Set only by Inti for codes 9, 14 and 32; OnClickBut1 sends it as the fid of the equipment
	/// request and as GlobalOption.setup2.
	/// </summary>
	private string slaveOwnerUid;

	/// <summary>
	/// Taken from uids[0] for the same three codes and passed on as GlobalOption.setup1.
	/// </summary>
	private string friendUid;

	/// <summary>
	/// Expects infos to hold the other player's name first and, for codes naming a second player,
	/// that name second; code and element must be integer strings, since int.Parse throws
	/// otherwise.
	/// </summary>
	public virtual void Inti(Hashtable historyHash)
	{
		// The name goes into nameLabel first so every message below can reuse it.
		nameLabel.text = (historyHash["infos"] as UnityScript.Lang.Array)[0] as string;
		int num = int.Parse(historyHash["code"] as string);
		// Names are wrapped in [8888ff]...[-] NGUI colour tags. Codes with no case here, such as
		// 13 or 23, leave infoLabel1 with its previous text.
		switch (num)
		{
			case 1:
				infoLabel1.text = "您击败了[8888ff]" + nameLabel.text + "[-]，他成为了您的劳工。";
				break;
			case 2:
				infoLabel1.text = "您企图抓[8888ff]" + nameLabel.text + "[-]为劳工，但被他击败。";
				break;
			case 3:
				// Codes that name a second player read it from infos[1], so infos needs at least
				// two entries for them.
				infoLabel1.text = "您成功从[8888ff]" + nameLabel.text + "[-]处抢来了劳工[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) +
				                  "[-]。";
				break;
			case 4:
				infoLabel1.text = "您进攻[8888ff]" + nameLabel.text + "[-]失败。";
				break;
			case 5:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]企图抓您当劳工，被您击败。";
				break;
			case 6:
				infoLabel1.text = "您被[8888ff]" + nameLabel.text + "[-]击败，成为他的劳工。";
				break;
			case 7:
				infoLabel1.text = "您击败[8888ff]" + nameLabel.text + "[-]，解救了[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) + "[-]。";
				break;
			case 8:
				infoLabel1.text = "您被[8888ff]" + nameLabel.text + "[-]击败，解救[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) + "[-]失败。";
				break;
			case 9:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]请求您去解救他。";
				// Reveals btnGo and keeps save as slaveOwnerUid and uids[0] as friendUid for
				// OnClickBut1; codes 14 and 32 do the same.
				btnGo.SetActive(true);
				slaveOwnerUid = historyHash["save"] as string;
				friendUid = (historyHash["uids"] as UnityScript.Lang.Array)[0] as string;
				break;
			case 10:
				infoLabel1.text = "您战胜了[8888ff]" + nameLabel.text + "[-]，反抗成功，恢复了自由。";
				break;
			case 11:
				infoLabel1.text = "您被[8888ff]" + nameLabel.text + "[-]击败，反抗失败。";
				break;
			case 12:
				infoLabel1.text = "您向[8888ff]" + nameLabel.text + "[-]支付大量金钱，恢复了自由。";
				break;
			case 14:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]请求您去解救他。";
				btnGo.SetActive(true);
				slaveOwnerUid = historyHash["save"] as string;
				friendUid = (historyHash["uids"] as UnityScript.Lang.Array)[0] as string;
				break;
			case 15:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]释放了你，你恢复了自由。";
				break;
			case 16:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]榨干了您，您恢复了自由。";
				break;
			case 17:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]从[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) + "[-]手上抢走了你。";
				break;
			case 18:
				infoLabel1.text = "您击败[8888ff]" + nameLabel.text + "[-]，解救了[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) + "[-]。";
				break;
			case 19:
				infoLabel1.text = "您被[8888ff]" + nameLabel.text + "[-]击败，解救[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) + "[-]失败。";
				break;
			case 20:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]进攻[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) +
				                  "[-]，解救了您。";
				break;
			case 21:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]被[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) +
				                  "[-]击败，解救您失败。";
				break;
			case 22:
				infoLabel1.text = "您被奴役的时间到期，恢复了自由。";
				break;
			case 24:
				infoLabel1.text = "您释放了[8888ff]" + nameLabel.text + "[-]。";
				break;
			case 25:
				infoLabel1.text = "您榨干了[8888ff]" + nameLabel.text + "[-]的剩余价值，将他踢走。";
				break;
			case 26:
				infoLabel1.text = "您击败了[8888ff]" + nameLabel.text + "[-]，他成为了您的劳工。";
				break;
			case 27:
				infoLabel1.text = "您企图抓[8888ff]" + nameLabel.text + "[-]为劳工，但被他击败。";
				break;
			case 28:
				infoLabel1.text = "您成功从[8888ff]" + nameLabel.text + "[-]处抢来了劳工[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) +
				                  "[-]。";
				break;
			case 29:
				infoLabel1.text = "您进攻[8888ff]" + nameLabel.text + "[-]失败。";
				break;
			case 30:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]企图抢夺您的劳工，被您击败。";
				break;
			case 31:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]抢走了您的劳工[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) + "[-]。";
				break;
			case 32:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]请求您去解救他。";
				btnGo.SetActive(true);
				slaveOwnerUid = historyHash["save"] as string;
				friendUid = (historyHash["uids"] as UnityScript.Lang.Array)[0] as string;
				break;
			case 33:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]向您支付赎金，恢复了自由。";
				break;
			case 34:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]击败了您，反抗成功，恢复了自由。";
				break;
			case 35:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]反抗您，被您击败。";
				break;
			case 36:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]从您手上解救了[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) + "[-]。";
				break;
			case 37:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]企图解救[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) + "[-]，被您击败。";
				break;
			case 38:
				infoLabel1.text = "您击败[8888ff]" + nameLabel.text + "[-]，解救了[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) + "[-]。";
				break;
			case 39:
				infoLabel1.text = "您被[8888ff]" + nameLabel.text + "[-]击败，解救[8888ff]" + ((historyHash["infos"] as UnityScript.Lang.Array)[1] as string) + "[-]失败。";
				break;
			case 40:
				infoLabel1.text = "[8888ff]" + nameLabel.text + "[-]被奴役的时间到期，恢复了自由。";
				break;
		}

		// Shows the shared battle cost; OnClickBut1 charges this same value.
		costLabel.text = "弹药 " + GrabSlaveManager.fightBP;
		// The sprite name is the element index plus one, prefixed with 0: element "2" gives sprite
		// "03".
		avatarSprite.spriteName = "0" + (int.Parse(historyHash["element"] as string) + 1);
	}

	/// <summary>
	/// Uses the ids Inti stores for codes 9, 14 and 32; for any other code they stay null.
	/// </summary>
	public virtual IEnumerator OnClickBut1()
	{
		// fightBP is passed negated so the call consumes it; when it returns false nothing else
		// happens.
		if (PlayerData.singleTon.AddOrConsumeBattleEnergy((float)(-GrabSlaveManager.fightBP)))
		{
			// Battle setup is handed over through GlobalOption statics, set before the request so
			// they are in place once MainGame loads.
			GlobalOption.gameMode = 22;
			FriendData fd = new FriendData();
			GlobalOption.selectedFriend = fd;
			GlobalOption.setup1 = friendUid;
			GlobalOption.setup2 = slaveOwnerUid;
			fd.userID = slaveOwnerUid;
			WWWForm form = new WWWForm();
			form.AddField("fid", fd.userID);
			NetDataHash resultHash = new NetDataHash();
			// Waits for the friend/equip/ response, which SendData writes into resultHash; an
			// invalid result ends here with no level load.
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("friend/equip/", form, resultHash, true));
			if (resultHash.isValid)
			{
				Hashtable h = resultHash.hash["tanks"] as Hashtable;
				string s = resultHash.hash["formation"] as string;
				// The owner's tanks and formation become fd's battle data, and fd is the same
				// object already stored in GlobalOption.selectedFriend.
				fd.SetBattleData(h, s, resultHash.hash);
				StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
			}
		}
	}

	public virtual void Main()
	{
	}
}
