/*
 * Shows one piece of equipment in a popup and passes the player's choice back to the PopupManager.
 * RefleshEquip sets the equipment. Reflesh then fills the texts, icons, experience bar and
 * evolution stars, disables the upgrade button when an upgrade is not possible, and fits the
 * window to the info text. ButtonTap and ToUpgrade both end in manager.ButtonTap.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PopupEquipDisplayer : MonoBehaviour
{
	public					PopupManager					manager;
	/// <summary>
	/// Once true, ButtonTap ignores further taps, so the manager hears at most one tap through it.
	/// </summary>
	public					bool							messageSent;
	
	public					EquipInstance					myEquip;
	
	public					UILabel							but1Label;
	
	public					UILabel							titleTextMesh;
	public					UILabel							infoTextMesh;
	public					UILabel							levelTextMesh;
	public					GameObject						barsObj;
	public					UILabel							levelRateLabel;
	public					UIFilledSprite					levelBar;
	public					GameObject[]					eloStarts;
	public					GameObject[]					eloBlankStars;
	public					UILabel							upgradeButtonLabel;
	public					Transform						myBut;
	public					Transform						myWindow;
	
	public					UITexture						iconBG;
	public					UITexture						icon;
	
	
	/// <summary>
	/// Each template has a text on each side of "{l}". Reflesh passes the templates to
	/// GetACutFormString.
	/// </summary>
	public static			string 							CSLevel = "Level  {l}等级  ";
	public static			string 							CSExp = "XP  {l}经验  ";
	public static			string 							CSCost = "IP Cost  {l}统率  ";
	public static			string 							CSType = "Type  {l}类型  ";
	public static			string 							CSTypeShard = "Type  Shard{l}类型  碎片";
	public static			string 							CSShardInfo = "Could exchange for a part in the armory.{l}可至重工厂合成完整军备\n合成需要 {num}片";
	public static			string 							CSDefault = "OK{l}确定";
	public static			string 							CSElo = "Elv  {l}进化  ";
	
	public virtual void ButtonTap (string text)  { if (messageSent) return; messageSent = true; this.manager.ButtonTap(text); }
	/// <summary>
	/// Upgrade path: stores this equipment and order 2 in PartManagementManager's static fields and
	/// moves this object to z 9999999. It then waits for the PartManagement scene to load and
	/// reports an empty tap. It sets messageSent itself instead of going through ButtonTap.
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
	
	/// <summary>
	/// Needs myEquip set first. Empty text or "OK" gives the default button label; any other text
	/// is shown as is.
	/// </summary>
	public virtual void Reflesh(string text)
	{
		if(text == string.Empty || text == "OK")
			but1Label.text = GlobalFormulaForEquipSystem.GetACutFormString(CSDefault, "{l}", GlobalOption.langIndex);
		else
			but1Label.text = text;
		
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
		// Below max level, 30 of 120 XP fills the bar to 0.25, and Mathf.Floor turns 25.9 into
		// "25%". At max level the bar is full and reads "--%".
		if(myEquip.myLevel < myEquip.myMaxLevel)
			{
			tempExp = myEquip.myExp;
			tempNextExp = myEquip.myNextExp;
			levelBar.fillAmount = tempExp / tempNextExp;
			levelRateLabel.text = string.Empty + Mathf.Floor(tempExp/tempNextExp*100) + "%";
			}
		else
			{
			levelBar.fillAmount = 1f;
			levelRateLabel.text = "--%";
			}
		
		levelTextMesh.text += GlobalFormulaForEquipSystem.GetACutFormString(CSCost) + myEquip.GetProp("BuildCost") + "\n";
		
		// Lights evolutionLevel stars, then blank stars up to evolutionLevelMax. Both loops use
		// the static counter i.
		for(i=0; i<myEquip.evolutionLevel; i++)
			{
			eloStarts[i].SetActive(true);
			}
		for(i=myEquip.evolutionLevel; i<myEquip.evolutionLevelMax; i++)
			{
			eloBlankStars[i].SetActive(true);
			}
		
		// Greys the upgrade label and turns off its parent's collider so it takes no taps. This
		// happens at max level, when CheckPartbelong returns false, or in the MainGame scene.
		if(myEquip.myLevel >= myEquip.myMaxLevel || PlayerData.singleTon.CheckPartbelong(myEquip) == false || Application.loadedLevelName == "MainGame")
			{
			upgradeButtonLabel.color = Color.grey;
			upgradeButtonLabel.transform.parent.collider.enabled = false;
			}
		
		
		// tempH is 234 minus the info label's height (scale times relative size). A 100-high text
		// gives 134: the button moves up 134, the window shrinks by 134 and rises 67, and the
		// popup drops 67.
		var tempH = 234 - infoTextMesh.transform.localScale.y * infoTextMesh.relativeSize.y;
		
		var tempPos = 0.0f;
		tempPos = myBut.localPosition.y + tempH;
		myBut.localPosition = new Vector3(myBut.localPosition.x, tempPos, myBut.localPosition.z);
		
		tempPos = myWindow.localScale.y - tempH;
		myWindow.localScale = new Vector3(myWindow.localScale.x, tempPos, myWindow.localScale.z);
		
		tempPos = myWindow.localPosition.y + tempH/2;
		myWindow.localPosition = new Vector3(myWindow.localPosition.x, tempPos, myWindow.localPosition.z);
		
		tempPos = transform.localPosition.y - tempH/2;
		transform.localPosition = new Vector3(transform.localPosition.x, tempPos, transform.localPosition.z);
	}
	
	public static int i = 0;
	
	
	public virtual void RefleshEquip (EquipInstance equip)  { myEquip = equip; }
	public virtual void ChangeTitle (string text) { }
	public virtual void ChangeInfo (string text) { }
	public virtual	void Main() { }
}
