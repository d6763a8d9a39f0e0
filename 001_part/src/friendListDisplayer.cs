/*
 * Fills one row of the friend list from a FriendData, showing avatar, nickname, level, battle
 * power, status, fuel cost and attack caption. Each caption comes from a two-language template.
 */
using UnityEngine;

[System.Serializable]
public class friendListDisplayer : MonoBehaviour {
	
	public FriendData myFd;
	public UISprite avatarSprite;
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public UILabel infoLabel3;
	public UILabel costLabel;
	public UILabel attackLabel;
	
	[System.NonSerialized]
	public static int staticFuelCost = 1;
	
	/// <summary>
	/// Each template holds two texts separated by the "{l}" marker; the marker and
	/// GlobalOption.langIndex are passed to GetACutFormString.
	/// </summary>
	[System.NonSerialized]
	public static string CSLevel = "Lv{l}等级";
	[System.NonSerialized]
	public static string CSBattleRank = "Power{l}战斗力";
	[System.NonSerialized]
	public static string CSZhuangTai = "ZhuangTai: {l}状态 ";
	[System.NonSerialized]
	public static string CSFree = "Free{l}自由";
	[System.NonSerialized]
	public static string CSCaptured = "Captured{l}占领";
	[System.NonSerialized]
	public static string CSOccupyCost = "Fuel Cost: {num}{l}消耗 {num}";
	[System.NonSerialized]
	public static string CSAttack = "Attack{l}进攻";
	
	public virtual void  Inti ( FriendData fd  ){
		// Avatar index 0 selects sprite "01" and index 4 selects "05".
		avatarSprite.spriteName = "0"+(fd.avatar+1).ToString();
		nameLabel.text = fd.nickName;
		infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLevel,"{l}",GlobalOption.langIndex)+"\n"+fd.level;
		infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSBattleRank,"{l}",GlobalOption.langIndex)+"\n"+fd.bp;
		// A role of 0 shows the free text; any other role shows the captured text followed by the
		// role number, all wrapped in a green NGUI tag.
		infoLabel3.text = GlobalFormulaForEquipSystem.GetACutFormString(CSZhuangTai,"{l}",GlobalOption.langIndex) + "\n" + "[00ff00]" + (fd.role==0?GlobalFormulaForEquipSystem.GetACutFormString(CSFree,"{l}",GlobalOption.langIndex):GlobalFormulaForEquipSystem.GetACutFormString(CSCaptured,"{l}",GlobalOption.langIndex)+fd.role)+"[-]";
		// "{num}" in the chosen text is replaced by staticFuelCost, so a cost of 1 reads "Fuel
		// Cost: 1".
		costLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSOccupyCost).Replace("{num}","" + staticFuelCost);
		attackLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSAttack,"{l}",GlobalOption.langIndex);
		// The name is the rank padded to eight digits, so rank 42 becomes "00000042".
		gameObject.name = fd.rank.ToString("00000000");
		
	}
}
