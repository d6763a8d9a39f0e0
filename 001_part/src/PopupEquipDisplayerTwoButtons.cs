/*
 * Shows one piece of equipment in a two-button popup and passes the choice back to the
 * PopupManager. Reflesh splits its text into the two button labels. It then fills either the shard
 * view, with the bars hidden, or the full view with level, experience bar and build cost. Last, it
 * disables the upgrade button when an upgrade is not possible. RefleshEquip must set myEquip
 * before Reflesh runs.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

[System.Serializable]
public class PopupEquipDisplayerTwoButtons : MonoBehaviour
{
	public				PopupManager				manager;
	/// <summary>
	/// Set by the first ButtonTap; later taps are dropped.
	/// </summary>
	public				bool						messageSent;
	
	public				EquipInstance				myEquip;
	
	public				UILabel						but1Label;
	public				UILabel						but2Label;
	
	public				UILabel						titleTextMesh;
	public				UILabel						infoTextMesh;
	public				UILabel						levelTextMesh;
	public				GameObject					barsObj;
	public				UILabel						levelRateLabel;
	public				UILabel						eloRateLabel;
	public				UIFilledSprite				levelBar;
	public				UIFilledSprite				eloBar;
	public				UILabel						upgradeButtonLabel;
	
	public				UITexture					iconBG;
	public				UITexture					icon;
	
	
	public static		string 						CSLevel = "Level  {l}等级  ";
	public static		string 						CSExp = "XP  {l}经验  ";
	public static		string 						CSCost = "IP Cost  {l}统率  ";
	public static		string 						CSType = "Type  {l}类型  ";
	public static		string 						CSTypeShard = "Type  Shard{l}类型  碎片";
	public static		string 						CSShardInfo = "Could exchange for a part in the armory.{l}可至军械库兑换完整军备。";
	public static		string 						CSDefault = "OK{l}确定";
	public static		string 						CSElo = "Elv  {l}进化  ";
	
	public virtual void ButtonTap (string text)  { if (messageSent) return; messageSent = true; this.manager.ButtonTap(text); }
	/// <summary>
	/// Stores this equipment and order 2 in PartManagementManager's static fields and parks this
	/// object at z 9999999. It then waits for the PartManagement scene and reports an empty tap
	/// directly to the manager.
	/// </summary>
	public virtual IEnumerator ToUpgrade ()
	{
		PartManagementManager.spOrder = 2;
		PartManagementManager.spEquip = myEquip;
		float tempZ = 9999999;
		transform.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, tempZ);
		yield return StartCoroutine (ApplicationLoader.singleTon.LoadLevel("PartManagement"));
		
		messageSent = true; this.manager.ButtonTap(string.Empty);
	}
	
	public virtual void Reflesh(string text)
	{
		string[] tempStrs = null;
		// "Sell<meow>Cancel" splits case-insensitively into "Sell" and "Cancel". Text without the
		// separator gives one part, so the second button is left empty.
		tempStrs = Regex.Split(text,"<meow>" ,RegexOptions.IgnoreCase);
		if(tempStrs.Length > 0)
			{ but1Label.text = tempStrs[0]; }
		else
			{ but1Label.text = string.Empty; }
		if(tempStrs.Length > 1)
			{ but2Label.text = tempStrs[1]; }
		else
			{ but2Label.text = string.Empty; }
		
		
		// Shards show a fixed info text and type line instead of level, bars and cost.
		if(myEquip.isShard == true)
			{
			barsObj.SetActive(false);
			titleTextMesh.text = string.Empty + GlobalFormulaForEquipSystem.ColorToHexForNgui(myEquip.myColor) + myEquip.RefleshName() + "[-]";
			infoTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSShardInfo);
			levelTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSTypeShard);
			iconBG.material.mainTexture = myEquip.GetIconBg();
			icon.material.mainTexture = myEquip.GetIcon();
			}
		else
			{
			barsObj.SetActive(true);
			titleTextMesh.text = string.Empty + GlobalFormulaForEquipSystem.ColorToHexForNgui(myEquip.myColor) + myEquip.RefleshName() + "[-]";
			infoTextMesh.text = myEquip.CountProp(myEquip.myLevel);
			
			iconBG.material.mainTexture = myEquip.GetIconBg();
			icon.material.mainTexture = myEquip.GetIcon();
			levelTextMesh.text = string.Empty + GlobalFormulaForEquipSystem.GetACutFormString(CSLevel, "{l}", GlobalOption.langIndex);
			levelTextMesh.text += string.Empty + myEquip.myLevel + "/" + myEquip.myMaxLevel + "\n";
			levelTextMesh.text += GlobalFormulaForEquipSystem.GetACutFormString(CSExp, "{l}", GlobalOption.langIndex) + "\n";
			levelTextMesh.text += GlobalFormulaForEquipSystem.GetACutFormString(CSElo) + "\n";
			
			var tempExp = 0.0f;
			var tempNextExp = 0.0f;
			// 45 of 60 XP fills the bar to 0.75 and shows "75%". At max level the bar is full and
			// reads "--%".
			if(myEquip.myLevel < myEquip.myMaxLevel)
				{
				tempExp = (float)myEquip.myExp;
				tempNextExp = (float)myEquip.myNextExp;
				levelBar.fillAmount = tempExp / tempNextExp;
				levelRateLabel.text = string.Empty + Mathf.Floor(tempExp/tempNextExp*100) + "%";
				}
			else
				{
				levelBar.fillAmount = 1f;
				levelRateLabel.text = "--%";
				}
			
			levelTextMesh.text += GlobalFormulaForEquipSystem.GetACutFormString(CSCost) + myEquip.GetProp("BuildCost") + "\n";
			}
		
		
		// Runs for shards and full parts alike. The upgrade label is greyed and its parent's
		// collider disabled at max level, when CheckPartbelong returns false, or in the MainGame
		// scene.
		if(myEquip.myLevel >= myEquip.myMaxLevel || PlayerData.singleTon.CheckPartbelong(myEquip) == false || Application.loadedLevelName == "MainGame")
		{
		upgradeButtonLabel.color = Color.grey;
		upgradeButtonLabel.transform.parent.collider.enabled = false;
		}
		
	}
	
	public virtual void RefleshEquip (EquipInstance equip)  { myEquip = equip; }
	public virtual void ChangeTitle (string text) { }
	public virtual void ChangeInfo (string text) { }
	public virtual	void Main() { }
}
