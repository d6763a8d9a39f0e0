/*
 * Drives a factory screen with three modes for the player's stored items: selling, upgrading a
 * target by disassembling other items into it, and turning shards into new items. The storage type
 * (0, 1 or 2) picks which item group every list loads and which server endpoints selling and shard
 * exchange use. Start reads static hand-off values and the scene key to decide which mode opens
 * first. Each mode clears its scroll table's old rows, waits a frame, adds one displayer per item
 * and resets the panel's scroll. The row displayers call back into the single instance through
 * singleTon to add or remove items from the sell and disassemble lists, and those calls refresh
 * the totals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PartManagementManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Start so row displayers and other scripts can reach the live instance; it stays null
	/// until this object has started.
	/// </summary>
	public static PartManagementManager singleTon;
	
	public UILabel listLabel;
	public UILabel shardLabel;
	public UILabel listLabel2;
	public UILabel shardLabel2;
	
	public WarehouseCountDisplayer stroageDisplayer;
	public WarehouseCountDisplayer stroageDisplayer2;
	
	public GameObject modeSelectRoot;
	public int curMode = -1;
	
	//sell
	
	public List<EquipInstance> allParts = new List<EquipInstance>();
	/// <summary>
	/// Frame countdown read in Update: setting it to N rebuilds the upgrade target list on the Nth
	/// following frame, without the loading overlay. Start resets it to 0.
	/// </summary>
	public static int needRefleshTargetList = 0;
	
	public GameObject[] shardIcon;
	
	public GameObject	sellRoot;
	/// <summary>
	/// Items the player has marked for sale; SellPart keeps it free of duplicates and StartSell
	/// empties it whenever the sell list is rebuilt.
	/// </summary>
	public List<EquipInstance> sellParts = new List<EquipInstance>();
	
	public Transform sellPartRoot;
	public UITable sellPartRootTable;
	
	public UIPanel SellRootPanel;
	/// <summary>
	/// Captured in Start so each rebuild can scroll the panel back to where it began; the same
	/// holds for the other *Position fields.
	/// </summary>
	public Vector3 SellRootPanelPosition;
	
	public SellPartDisplayer SellPartPrefab;
	
	public GameObject sellTipGroup;
	public GameObject SellConfirmGroup;
	public TextMesh sellConformInfo;
	public UILabel SellConfirmButtonLabel;
	
	public GameObject upgradeTargetRootGO;

    /// <summary>
    /// Each text holds two language variants split by the {l} marker; GetACutFormString is given
    /// the marker and the current language index to pick one.
    /// </summary>
    public static string CSTotalPrice = "Sell part(s) for  {l}出售总价  ";
    public static string CSDisPrice = "Disassemble cose  {l}强化花费  ";
    public static string CSTotalXP = "XP Provide  {l}获得经验  ";
    public static string CSSellDone = "Part(s) sold.{l}出售成功";
    public static string CSUpgradeDone = "Part(s) disassembled.{l}升级成功";
    public static string CSContainsValue = "There are part(s) with high value or level, are you sure?{l}列表中包含了高稀有度/高等级的军备，请进行确认。";
    public static string CSContainsValueOrUpgrade = "There are part(s) with high value or level, are you sure?{l}列表中包含了高稀有度/高等级的军备或强化零件，请进行确认。";
    public static string CSYes = "Yes{l}确认";
    public static string CSNo = "No{l}取消";
	
	//disassemble
	public Transform upgradeTargetRoot;
	public UITable upgradeTargetRootTable;
	public UIPanel upgradeTargetPanel;
	public Vector3 upgradeTargetPanelPosition;
	public UpgradeTargetDisplayer upgradeTargetPrefab;
	
	/// <summary>
	/// The item being upgraded; null means no target is chosen, which hides the target group and
	/// blocks the upgrade button.
	/// </summary>
	public EquipInstance selectedUpgradeTarget;
	
	public GameObject upgradeDisassembleRootGO;
	/// <summary>
	/// Items chosen to be consumed into the target. tempDisassembleParts is a snapshot taken when
	/// the picker opens, so cancelling can put the earlier choice back.
	/// </summary>
	public List<EquipInstance> disassembleParts = new List<EquipInstance>();
	public List<EquipInstance> tempDisassembleParts = new List<EquipInstance>();
	
	public Transform upgradeDisassembleRoot;
	public UITable upgradeDisassembleTable;
	public UIPanel upgradeDisassemblePanel;
	public Vector3 upgradeDisassemblePosition;
	public DisassemblyPartDisplayer upgradeDisassemblePrefab;
	
	public TextMesh upgradeDisassembleTotalXpLabel;
	public TextMesh upgradeDisassembleTotalCostLabel;
	
	
	
	public GameObject upgradeDisassembleNoPartGroup;
	public GameObject upgradeDisassemblePartGroup;

	public GameObject haveUpgradeTargetGroup;
	public GameObject haveNoUpgradeTargetGroup;

	public UpgradeEmulator upgradeEmulatior;
	
	public GameObject disassembleTipGroup;
	public GameObject disassembleConfirmGroup;
	public GameObject disassembleConfirmButton;
	
	/// <summary>
	/// Loop index and running totals shared by every method here; a method that calls another
	/// method can find these values changed by that call.
	/// </summary>
	int i,j,k;
	public TextMesh disassembleConformInfo;
	
	//result
	public GameObject upgradeResultRootGO;
	public Transform upgradeResultRoot;
	public UITable upgradeResultTable;
	public UIPanel upgradeResultPanel;
	public Vector3 upgradeResultPosition;
	public DisassemblyResultDisplayer upgradeResultPrefab;
	
	public TextMesh upgradeResultTotalXpLabel;
	public TextMesh upgradeResultTotalCostLabel;
	
	public GameObject canUpgradeGroup;
	public GameObject cantUpgradeGroup;
	
	public UpgradeAnimListener upgradeAnimSpt;
	
	public GameObject upgradeModeSelectGroup;
	
	public GameObject itemUpgradeGroup;
	public Animation itemUpgradeGroupAnim;
	
	public GameObject partUpgradeGroup;
	
	/// <summary>
	/// Static so a value parsed from the scene key survives until OnDestroy resets it to 0. 0 loads
	/// "Chassic" items, 1 the four equipment types and 2 "Driver" items.
	/// </summary>
	public static int stroageType = 0;
	
	//exchange
	public GameObject exchangeRootGO;
	public Transform exchangeRootRoot;
	public UITable exchangeRootTable;
	public UIPanel exchangeRootPanel;
	public Vector3 exchangeRootPosition;
	public ExchangeShardDisplayer exchangeRootPrefab;
	
	/// <summary>
	/// Hand-off set before this scene loads: spOrder 1 opens selling, spOrder 2 opens the upgrade
	/// result with spEquip as target. Start clears both after reading them.
	/// </summary>
	public static EquipInstance spEquip = null;
	public static int spOrder = 0;
	// Use this for initialization
	void Start () 
	{
		// Panel positions must be captured before any mode coroutine resets them.
		singleTon = this;
		SellRootPanelPosition = SellRootPanel.transform.localPosition;
		upgradeTargetPanelPosition = upgradeTargetPanel.transform.localPosition;
		exchangeRootPosition = exchangeRootPanel.transform.localPosition;
		
		if(spOrder == 1)
		{
			StartCoroutine(StartSell());
			spOrder = 0;
			NGUITapAndGoToAnotherScene.sceneKeyCode = "Factory_Sell";
		}
		else if(spOrder == 2)
		{
			if(spEquip != null)
			{
				selectedUpgradeTarget = spEquip;
				spEquip = null;
				StartUpgradeResult(false);
			}
			else
				StartUpgradeResultWithReset();
			spOrder = 0;
			NGUITapAndGoToAnotherScene.sceneKeyCode = "Factory_Upgrade";
			
		}
		else
		{
			// A key such as "Factory_Sell{st}1" is split into the mode key "Factory_Sell" and
			// storage type 1. If the part after the marker does not parse, TryParse sets the
			// storage type to 0.
			if(NGUITapAndGoToAnotherScene.sceneKeyCode.Contains("{st}"))
			{
				// Regex.Split treats the pattern as a regular expression, so the braces are
				// matched as literal characters here.
				string[] splittedStr = System.Text.RegularExpressions.Regex.Split(NGUITapAndGoToAnotherScene.sceneKeyCode, "{st}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				if(splittedStr.Length > 1)
				{
					NGUITapAndGoToAnotherScene.sceneKeyCode = splittedStr[0];
					int.TryParse(splittedStr[1],out stroageType);
				}
			}
			
			if(NGUITapAndGoToAnotherScene.sceneKeyCode == "Factory_Sell")
				StartCoroutine(StartSell());
			else if(NGUITapAndGoToAnotherScene.sceneKeyCode == "Factory_Upgrade")
				StartUpgradeResultWithReset();
			else if(NGUITapAndGoToAnotherScene.sceneKeyCode == "Factory_Shard")
				StartCoroutine(GotoShardExchange());
			else if(NGUITapAndGoToAnotherScene.sceneKeyCode == "Factory_UpgradeSelect")
				StartUpgradSelect();
		}
		
		// A storage type outside 0 to 2 leaves both labels at their scene values, and the
		// shardIcon index below then has to exist in the array.
		if(stroageType == 0)
		{
			listLabel.text = "车辆";
			shardLabel.text = "碎片";
		}
		else if(stroageType == 1)
		{
			listLabel.text = "装备";
			shardLabel.text = "碎片";
		}
		else if(stroageType == 2)
		{
			listLabel.text = "驾驶员";
			shardLabel.text = "基因";
		}
		
		// Only the icon for the current type is switched on here; the others keep whatever active
		// state the scene gave them.
		shardIcon[stroageType].SetActive(true);
		
		listLabel2.text = listLabel.text;
		shardLabel2.text = shardLabel.text;
		
		stroageDisplayer.index = stroageType;
		stroageDisplayer2.index = stroageDisplayer.index;
		
		needRefleshTargetList = 0;
	}
	
	void Update () 
	{
		if(needRefleshTargetList > 0)
		{
			// Counts down once per frame and fires only on the step that reaches exactly zero, so
			// a value of 0 never triggers a rebuild.
			needRefleshTargetList--;
			if(needRefleshTargetList == 0)
				StartCoroutine(StartUpgradSelect(false));
		}
	}
	
	void OnDestroy()
	{
		stroageType = 0;
	}
	
	/// <summary>
	/// Rebuilds the sell list for the current storage type. It reloads the items, clears the
	/// earlier selection and greys out the confirm button.
	/// </summary>
	public IEnumerator StartSell()
	{
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		upgradeTargetRootGO.SetActive(false);
		exchangeRootGO.SetActive(false);
		sellRoot.SetActive(true);
		
		allParts.Clear();
		if(stroageType == 0)
			allParts = PlayerData.singleTon.GetAllParts(false,"Chassic");
		else if(stroageType == 1)
		allParts = PlayerData.singleTon.GetAllParts(false,"1Shell2Engine3Armor4Radio");
		else
		allParts = PlayerData.singleTon.GetAllParts(false,"Driver");
		
		sellParts.Clear();
		
		sellTipGroup.SetActive(true);
		SellConfirmGroup.SetActive(false);
		SellConfirmButtonLabel.color = Color.grey;
		
		SellPartDisplayer newSellPart = null;
		//destroy the old
		foreach(Transform child in sellPartRoot)
			Destroy(child.gameObject);
		
		yield return null;
		
		for(i=0;i<allParts.Count;i++)
		{
			newSellPart = (SellPartDisplayer)Instantiate(SellPartPrefab);
			newSellPart.myTF.parent = sellPartRoot;
			StartCoroutine(newSellPart.Inti(allParts[i]));
			newSellPart.gameObject.SetActive(true);
		}
		
		SellRootPanel.transform.localPosition = SellRootPanelPosition;
		// These two assignments zero the y and then the x offset of the clip range, keeping its
		// size, so together with the restored position the list starts scrolled to the top.
		SellRootPanel.clipRange = new Vector4(SellRootPanel.clipRange.x,0,SellRootPanel.clipRange.z,SellRootPanel.clipRange.w);
		SellRootPanel.clipRange = new Vector4(0,SellRootPanel.clipRange.y,SellRootPanel.clipRange.z,SellRootPanel.clipRange.w);
		
		sellPartRootTable.Reposition();
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	
	/// <summary>
	/// Entry point for buttons; always shows the loading overlay. Update calls the coroutine form
	/// with false to refresh the list silently.
	/// </summary>
	public void StartUpgradSelect()
	{      
		StartCoroutine(StartUpgradSelect(true));
	}
	public IEnumerator StartUpgradSelect(bool needAnim)
	{
		if(needAnim)
			yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		upgradeTargetRootGO.SetActive(true);
		exchangeRootGO.SetActive(false);
		sellRoot.SetActive(false);
		
		allParts.Clear();
		if(stroageType == 0)
			allParts = PlayerData.singleTon.GetAllParts(true,"Chassic");
		else if(stroageType == 1)
			allParts = PlayerData.singleTon.GetAllParts(true,"1Shell2Engine3Armor4Radio");
		else
			allParts = PlayerData.singleTon.GetAllParts(true,"Driver");
		
		// Items already chosen for disassembly are left out so they cannot also be picked as the
		// target.
		for(i=0;i<disassembleParts.Count;i++)
			if(allParts.Contains(disassembleParts[i]))
				allParts.Remove(disassembleParts[i]);
		
		UpgradeTargetDisplayer newUpgradeTargetPart = null;
		//destroy the old
		foreach(Transform child in upgradeTargetRoot)
			Destroy(child.gameObject);
		
		yield return null;
		
		for(i=0;i<allParts.Count;i++)
		{
			// "PartsKit" items can be consumed but are never listed as targets.
			if(allParts[i].myAdvanceTypeKey == "PartsKit")
				continue;
			
			newUpgradeTargetPart = (UpgradeTargetDisplayer)Instantiate(upgradeTargetPrefab);
			newUpgradeTargetPart.myTF.parent = upgradeTargetRoot;
			StartCoroutine(newUpgradeTargetPart.Inti(allParts[i]));
			newUpgradeTargetPart.gameObject.SetActive(true);
		}
		
		upgradeTargetPanel.transform.localPosition = upgradeTargetPanelPosition;
		upgradeTargetPanel.clipRange = new Vector4(upgradeTargetPanel.clipRange.x,0,upgradeTargetPanel.clipRange.z,upgradeTargetPanel.clipRange.w);
		upgradeTargetPanel.clipRange = new Vector4(0,upgradeTargetPanel.clipRange.y,upgradeTargetPanel.clipRange.z,upgradeTargetPanel.clipRange.w);
		
		upgradeTargetRootTable.Reposition();
		
		if(needAnim)
			StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	/// <summary>
	/// Opens the picker for items to consume. Returns at once with a popup when the target is
	/// already at its maximum level.
	/// </summary>
	public IEnumerator StartUpgradDisassemble()
	{
		if(selectedUpgradeTarget != null && selectedUpgradeTarget.myLevel >= selectedUpgradeTarget.myMaxLevel)
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Upgrade_LevelMaxedOut"),"OK");
			yield break;
		}
		
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		// The overlay is begun and finished immediately; the list is built after it finishes.
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
		
		tempDisassembleParts.Clear();
		// Snapshot so CancelUpgradDisassemble can undo every change made in the picker.
		tempDisassembleParts.AddRange(disassembleParts);
		
		upgradeDisassembleRootGO.SetActive(true);
		
		allParts.Clear();
		if(stroageType == 0)
			allParts = PlayerData.singleTon.GetAllParts(true,"Chassic");
		else if(stroageType == 1)
			allParts = PlayerData.singleTon.GetAllParts(true,"1Shell2Engine3Armor4Radio");
		else
			allParts = PlayerData.singleTon.GetAllParts(true,"Driver");
		
		// The target itself is removed so it can never be chosen to consume into itself.
		if(allParts.Contains(selectedUpgradeTarget))
			allParts.Remove(selectedUpgradeTarget);
			
		DisassemblyPartDisplayer newDisPart = null;
		//destroy the old
		foreach(Transform child in upgradeDisassembleRoot)
			Destroy(child.gameObject);
		
		yield return null;
		
		i = 0;
		while(i < allParts.Count)
		{
			newDisPart = (DisassemblyPartDisplayer)Instantiate(upgradeDisassemblePrefab);
			newDisPart.myTF.parent = upgradeDisassembleRoot;
			StartCoroutine(newDisPart.Inti(allParts[i]));
			newDisPart.gameObject.SetActive(true);
			
			// Rows for items already chosen start checked, so reopening the picker shows the
			// current selection.
			if(disassembleParts.Contains(allParts[i]))
				newDisPart.DisplayCheck();
			
			i++;
		}
		
		upgradeDisassemblePanel.transform.localPosition = upgradeDisassemblePosition;
		upgradeDisassemblePanel.clipRange = new Vector4(upgradeDisassemblePanel.clipRange.x,0,upgradeDisassemblePanel.clipRange.z,upgradeDisassemblePanel.clipRange.w);
		upgradeDisassemblePanel.clipRange = new Vector4(0,upgradeDisassemblePanel.clipRange.y,upgradeDisassemblePanel.clipRange.z,upgradeDisassemblePanel.clipRange.w);
		
		upgradeDisassembleTable.Reposition();
		
		upgradeTargetRootGO.SetActive(false);
		upgradeResultRootGO.SetActive(false);
		
		RefleshDisInfo();
	}
	
	/// <summary>
	/// Restores the selection from the snapshot and returns to the result screen without clearing
	/// the target.
	/// </summary>
	public void CancelUpgradDisassemble()
	{
		disassembleParts.Clear();
		disassembleParts.AddRange(tempDisassembleParts);
		StartUpgradeResult(false);
	}
	
	/// <summary>
	/// Clears both the target and the consumed items before showing the result screen.
	/// </summary>
	public void StartUpgradeResultWithReset()
	{      
		StartCoroutine(StartUpgradeResult(true, false));
	}
	
	public void StartUpgradeResult(bool needReset)
	{      
		StartCoroutine(StartUpgradeResult(needReset, false));
	}
	
	/// <summary>
	/// Shows the upgrade summary screen. needAnim true plays the upgrade animation in place of the
	/// loading overlay, which is what the upgrade confirm paths use. When a target and at least one
	/// consumed item are set, the server preview endpoint is asked for the resulting item and the
	/// emulator is given the before and after states. A failed or invalid preview is only logged,
	/// and the emulator keeps the state set by RefleshDisInfo.
	/// </summary>
	public IEnumerator StartUpgradeResult(bool needReset, bool needAnim)
	{
		if(needAnim)
			yield return StartCoroutine(upgradeAnimSpt.StartAnim());
		else
			yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		modeSelectRoot.SetActive(false);
		
		upgradeTargetRootGO.SetActive(false);
		upgradeDisassembleRootGO.SetActive(false);
		upgradeResultRootGO.SetActive(true);
		
		if(needReset)
		{
			disassembleParts.Clear();
			selectedUpgradeTarget = null;
		}
		
		haveUpgradeTargetGroup.SetActive(selectedUpgradeTarget != null);
		haveNoUpgradeTargetGroup.SetActive(selectedUpgradeTarget == null);
		
		// With nothing chosen to consume, the mode choice between the item route and the consume
		// route is shown; otherwise the consume route group is shown.
		upgradeModeSelectGroup.SetActive(disassembleParts.Count == 0);
		partUpgradeGroup.SetActive(disassembleParts.Count > 0);
		
		int totalExp=0;
		
		if(selectedUpgradeTarget == null)
			upgradeEmulatior.HaveDisplayPart(false);
		
		// Refreshes totals and resets the emulator to the current target and XP before any server
		// preview replaces it.
		RefleshDisInfo();
		
		DisassemblyResultDisplayer newResult = null;
		//destroy the old
		foreach(Transform child in upgradeResultRoot)
			Destroy(child.gameObject);
		
		if(selectedUpgradeTarget != null && disassembleParts.Count > 0)
		{
			WWWForm form = new WWWForm();
			form.AddField("des_id",selectedUpgradeTarget.webId);
			form.AddField("dis_part_list",RandomEquipManager.ExportEquipsToIndexString(disassembleParts));
			
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/upgrade/preview/", form,resultHash,true));
			if(resultHash.isValid)
			{
					EquipInstance newEquip = new EquipInstance();
					try
					{
						newEquip.IntiDataFromWeb(null, resultHash.hash["part"] as Hashtable);
						upgradeEmulatior.Inti(selectedUpgradeTarget,newEquip);
					}
					catch(System.Exception e0)
					{
						Debug.Log("upgrade preview failed");
					}
			}

		}
		else
			yield return null;
		
		for(i=0;i<disassembleParts.Count;i++)
		{
			newResult = (DisassemblyResultDisplayer)Instantiate(upgradeResultPrefab);
			newResult.myTF.parent = upgradeResultRoot;
			StartCoroutine(newResult.Inti(disassembleParts[i]));
			newResult.gameObject.SetActive(true);
		}
		
		upgradeResultPanel.transform.localPosition = upgradeResultPosition;
		upgradeResultPanel.clipRange = new Vector4(upgradeResultPanel.clipRange.x,0,upgradeResultPanel.clipRange.z,upgradeResultPanel.clipRange.w);
		upgradeResultPanel.clipRange = new Vector4(0,upgradeResultPanel.clipRange.y,upgradeResultPanel.clipRange.z,upgradeResultPanel.clipRange.w);
		
		upgradeResultTable.Reposition();
		
		CloseUsingItemUI ();
		
		if(needAnim)
		{
			yield return StartCoroutine(upgradeAnimSpt.FinishAnim());
			
			// When TurtManager reports progress "Upgrade_7.5", the UICamera flag is held for one
			// second before that step is skipped.
			if(TurtManager.singleTon.GetCurProgress() == "Upgrade_7.5")
			{
				UICamera.noFuckingControl = true;
				yield return new WaitForSeconds(1);
				UICamera.noFuckingControl = false;
				TurtManager.singleTon.SkipTurt("Upgrade_7.5");
			}
		}
		else
			StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	/// <summary>
	/// Opens the panel for upgrading with "UPART_1" items. A maxed target gets a popup instead, and
	/// the panel opens only when ItemManager.CheckItem reports at least one such item.
	/// </summary>
	public void OpenUsingItemUI ()
	{
		if(selectedUpgradeTarget != null && selectedUpgradeTarget.myLevel >= selectedUpgradeTarget.myMaxLevel)
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Upgrade_LevelMaxedOut"),"OK");
			return;
		}
		
		if(ItemManager.singleTon.CheckItem("UPART_1",1,true))
		{
			itemUpgradeGroup.SetActive(true);
			itemUpgradeGroupAnim.Play();
		}
		
	}
	
	/// <summary>
	/// Uses count "UPART_1" items on the target through the upgrade endpoint. The target is
	/// refreshed from the "part" entry of the reply, then the result screen plays its animation. An
	/// invalid reply leaves everything unchanged.
	/// </summary>
	public IEnumerator ConfirmUsingItemUpgrade (int count)
	{
		WWWForm form = new WWWForm();
		form.AddField("des_id",selectedUpgradeTarget.webId);
		form.AddField("prop_id","UPART_1");
		form.AddField("num",count);
		
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/upgrade/", form,resultHash,true));
		if(resultHash.isValid)
		{

			try
			{
				selectedUpgradeTarget.IntiDataFromWeb(null, resultHash.hash["part"] as Hashtable);
			}
			catch(System.Exception e0)
			{
				Debug.Log("upgrade failed");
			}
			
			yield return StartCoroutine(StartUpgradeResult(false,true));
			
			Debug.Log("open the door you motherfucker!");

            // Runs after the result screen has finished its animation, so the recount sees the
            // upgraded item.
            PlayerData.singleTon.CountBattleRank();
		}
	}
	
	
	public void CloseUsingItemUI ()
	{
		itemUpgradeGroup.SetActive(false);
	}
	
	/// <summary>
	/// Enables the confirm group only when something is selected, then shows the summed sale price.
	/// For example, items worth 100 and 250 show the price text followed by 350.
	/// </summary>
	public void RefleshSellInfo()
	{
		if(sellParts.Count > 0)
		{
			sellTipGroup.SetActive(false);
			SellConfirmGroup.SetActive(true);
			SellConfirmButtonLabel.color = Color.white;
		}
		else
		{
			sellTipGroup.SetActive(true);
			SellConfirmGroup.SetActive(false);
			SellConfirmButtonLabel.color = Color.grey;
		}
		
		
		
		j = 0;
		for(i=0;i<sellParts.Count;i++)
		{
			j += sellParts[i].GetMoneyForSell();
		}
		sellConformInfo.text =  GlobalFormulaForEquipSystem.GetACutFormString(CSTotalPrice,"{l}",GlobalOption.langIndex) + j;
	}
	
	/// <summary>
	/// Duplicate adds are ignored, so each item counts once in the total.
	/// </summary>
	public void SellPart(EquipInstance equip)
	{
		if(!sellParts.Contains(equip))
			sellParts.Add(equip);
		
		RefleshSellInfo();
	}
	
	/// <summary>
	/// Removing an item that is not in the list leaves the list unchanged but still refreshes the
	/// totals.
	/// </summary>
	public void UnSellPart(EquipInstance equip)
	{
		sellParts.Remove(equip);
		
		RefleshSellInfo();
	}
	
	/// <summary>
	/// Does nothing with an empty selection. A selection holding a high-value item asks for
	/// confirmation first, and the popup answer arrives in ConfirmSellListener.
	/// </summary>
	public void ConfirmSell()
	{
		if(sellParts.Count == 0)
			return;
		
		if(CheckEquipListValue(sellParts)|| CheckEquipListValue(sellParts))
		{
			PopupManager.SetCallBack(this.gameObject,"ConfirmSellListener");
			PopupManager.CallPopupTwoButtons(string.Empty,GlobalFormulaForEquipSystem.GetACutFormString(CSContainsValueOrUpgrade),
				GlobalFormulaForEquipSystem.GetACutFormString(CSYes),
				GlobalFormulaForEquipSystem.GetACutFormString(CSNo));
			return;
		}
		
		StartCoroutine(RealConfirmSell());
	}
	
	public void ConfirmSellListener(string str)
	{
		// The popup returns the text of the pressed button, so the answer is matched against the
		// same localized Yes text used to build it.
		if(str == GlobalFormulaForEquipSystem.GetACutFormString(CSYes))
			StartCoroutine(RealConfirmSell());
	}
	
	/// <summary>
	/// Storage type 0 sends the ids as part_id_list to equip/sell/; the other types send
	/// tpkg_id_list to equip/teqp/sell/. Local items are removed only on a valid reply, and the
	/// list is rebuilt in either case, which also clears the selection.
	/// </summary>
	public IEnumerator RealConfirmSell()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		if(stroageType == 0)
		{
			form.AddField("part_id_list",RandomEquipManager.ExportEquipsToIndexString(sellParts));
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/sell/", form,resultHash,true));
		}
		else
		{
			form.AddField("tpkg_id_list",RandomEquipManager.ExportEquipsToIndexString(sellParts));
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/teqp/sell/", form,resultHash,true));
		}
		
		if(resultHash.isValid)
		{
			PlayerData.singleTon.RemoveEquipList(sellParts);

			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,GlobalFormulaForEquipSystem.GetACutFormString(CSSellDone,"{l}",GlobalOption.langIndex),"OK");
		}
		else
			print(resultHash.error);
		
		StartCoroutine(StartSell());
	}
	
	
	/// <summary>
	/// Null is ignored. The emulator starts with 0 XP before the result screen recomputes it from
	/// the chosen items.
	/// </summary>
	public void UpgradeTargetSelected(EquipInstance equip)
	{
		if(equip != null)
		{
			selectedUpgradeTarget = equip;
			upgradeEmulatior.Inti(equip,0);
			StartUpgradeResult(false);
		}
	}
	
	/// <summary>
	/// Sums the XP and cost of every consumed item, casting to int after each addition. The cost
	/// text turns red when it exceeds the player's money, for example a cost of 500 with 400 money.
	/// Both totals are copied to the result screen and the emulator gets the XP total.
	/// </summary>
	public void RefleshDisInfo()
	{

		if(disassembleParts.Count > 0)
		{
			upgradeDisassembleNoPartGroup.SetActive(false);
			
			upgradeDisassemblePartGroup.SetActive(true);
		}
		else
		{
			upgradeDisassembleNoPartGroup.SetActive(true);
			
			upgradeDisassemblePartGroup.SetActive(false);
		}
		
		j = 0;
		k = 0;
		for(i=0;i<disassembleParts.Count;i++)
		{
			j = (int)( j + disassembleParts[i].GetExpProvide() );
			k = (int)( k + disassembleParts[i].GetMoneyForExp() );
		}
		
		disassembleConformInfo.text = string.Empty;
		// Upgrading is offered only with a valid target and at least one item to consume.
		if(selectedUpgradeTarget != null && selectedUpgradeTarget.isValid && disassembleParts.Count>0)
		{
			canUpgradeGroup.SetActive(true);
			cantUpgradeGroup.SetActive(false);
		}
		else
		{
			canUpgradeGroup.SetActive(false);
			cantUpgradeGroup.SetActive(true);
		}
		
		if(k <= PlayerData.singleTon.playerMoney)
			upgradeDisassembleTotalCostLabel.text =  GlobalFormulaForEquipSystem.GetACutFormString(CSDisPrice,"{l}",GlobalOption.langIndex) + k;
		else
			upgradeDisassembleTotalCostLabel.text =  GlobalFormulaForEquipSystem.ColorToHexForRichTixe(Color.red) + GlobalFormulaForEquipSystem.GetACutFormString(CSDisPrice,"{l}",GlobalOption.langIndex) + k+"</color>";
		upgradeDisassembleTotalXpLabel.text =  GlobalFormulaForEquipSystem.GetACutFormString(CSTotalXP,"{l}",GlobalOption.langIndex) + j;
		upgradeResultTotalCostLabel.text = upgradeDisassembleTotalCostLabel.text;
		upgradeResultTotalXpLabel.text = upgradeDisassembleTotalXpLabel.text;
		
		
		upgradeEmulatior.Inti(selectedUpgradeTarget, j);
	}
	
	/// <summary>
	/// Same duplicate rule as SellPart.
	/// </summary>
	public void DisPart(EquipInstance equip)
	{
		if(!disassembleParts.Contains(equip))
			disassembleParts.Add(equip);
		
		RefleshDisInfo();
	}
	
	public void UnDisPart(EquipInstance equip)
	{
		disassembleParts.Remove(equip);
		
		RefleshDisInfo();
	}
	
	/// <summary>
	/// Asks for confirmation when any item to consume has high rarity or level; otherwise upgrades
	/// at once.
	/// </summary>
	public void ConfirmDis()
	{
		if(CheckEquipListValue(disassembleParts))
		{
			PopupManager.SetCallBack(this.gameObject,"ConfirmDisListener");
			PopupManager.CallPopupTwoButtons(string.Empty,GlobalFormulaForEquipSystem.GetACutFormString(CSContainsValue),
				GlobalFormulaForEquipSystem.GetACutFormString(CSYes),
				GlobalFormulaForEquipSystem.GetACutFormString(CSNo));
			return;
		}
		
		StartCoroutine(RealConfirmDis());
	}
	
	public void ConfirmDisListener(string str)
	{
		if(str == GlobalFormulaForEquipSystem.GetACutFormString(CSYes))
			StartCoroutine(RealConfirmDis());
	}
	
	/// <summary>
	/// Recomputes the cost from the current list rather than relying on the label. When
	/// AddOrConsumeMoney(-cost) returns false, no request is sent. The money is taken locally
	/// before the request. On a valid reply the consumed items are removed, the list is cleared and
	/// the target is refreshed from the reply.
	/// </summary>
	public IEnumerator RealConfirmDis()
	{
		j = 0;
		k = 0;
		for(i=0;i<disassembleParts.Count;i++)
		{
			j = (int)( j + disassembleParts[i].GetExpProvide() );
			k = (int)( k + disassembleParts[i].GetMoneyForExp() );
		}
		
		if(PlayerData.singleTon.AddOrConsumeMoney(-k))
		{
			WWWForm form = new WWWForm();
			form.AddField("des_id",selectedUpgradeTarget.webId);
			form.AddField("dis_part_list",RandomEquipManager.ExportEquipsToIndexString(disassembleParts));
			
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/upgrade/", form,resultHash,true));
			if(resultHash.isValid)
			{
				PlayerData.singleTon.RemoveEquipList(disassembleParts);
				disassembleParts.Clear();
				try
				{
					selectedUpgradeTarget.IntiDataFromWeb(null, resultHash.hash["part"] as Hashtable);
				}
				catch(System.Exception e0)
				{
					Debug.Log("upgrade failed");
				}
				
				// needReset is false, so the refreshed target stays selected on the result screen.
				yield return StartCoroutine(StartUpgradeResult(false,true));
				
				PlayerData.singleTon.CountBattleRank();
			}
		}
	}
	
	public IEnumerator BackFromSell()
	{
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		modeSelectRoot.SetActive(true);
		sellRoot.SetActive(false);
		
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	/// <summary>
	/// Both back actions return to the result screen while keeping the target and chosen items.
	/// </summary>
	public void BackFromUpgradeTargetSelect()
	{
		StartUpgradeResult(false);
	}
	
	public void BackFromUpgradeDissamblySelect()
	{
		StartUpgradeResult(false);
	}
	
	public IEnumerator BackFromUpgradeResultDisplay()
	{
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		modeSelectRoot.SetActive(true);
		upgradeResultRootGO.SetActive(false);
		
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	/// <summary>
	/// Passes the rarity and check state to every row that has a DisassemblyPartDisplayer; child
	/// objects without one are skipped.
	/// </summary>
	public void ForceSelectUpgrade(int rarityLevel, bool isCheck)
	{
		DisassemblyPartDisplayer spt = null;
		foreach(Transform child in upgradeDisassembleRoot)
		{
			spt = (DisassemblyPartDisplayer)child.GetComponent(typeof(DisassemblyPartDisplayer));
			if(spt)
				spt.ForceCheck(rarityLevel, isCheck);
		}
	}
	
	public void ForceSelectSell(int rarityLevel, bool isCheck)
	{
		SellPartDisplayer spt = null;
		foreach(Transform child in sellPartRoot)
		{
			spt = (SellPartDisplayer)child.GetComponent(typeof(SellPartDisplayer));
			if(spt)
				spt.ForceCheck(rarityLevel, isCheck);
		}
	}
	
	

	/// <summary>
	/// Clears the shard warning for this storage type, then lists the shards that have a count
	/// above 0 and belong to the current type.
	/// </summary>
	public IEnumerator GotoShardExchange ()
	{
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		WarningManager.RemoveWarning("shard"+stroageType);
		
		upgradeTargetRootGO.SetActive(false);
		exchangeRootGO.SetActive(true);
		sellRoot.SetActive(false);
		
		ExchangeShardDisplayer newShardDisplayer = null;
		//destroy the old
		foreach(Transform child in exchangeRootRoot)
			Destroy(child.gameObject);
		
		yield return null;
		
		for(i=0;i<PlayerData.singleTon.partShards.Count;i++)
		{
			if(PlayerData.singleTon.partShards[i].myShardCount > 0)
			{
				if(stroageType == 0 && PlayerData.singleTon.partShards[i].myShardType.myBaseEquipType != "Chassic")
					continue;
				
				// Contains on the joined type string accepts any base type that appears inside it.
				if(stroageType == 1 && !("1Shell2Engine3Armor4Radio").Contains(PlayerData.singleTon.partShards[i].myShardType.myBaseEquipType))
					continue;
				
				if(stroageType == 2 && PlayerData.singleTon.partShards[i].myShardType.myBaseEquipType != "Driver")
					continue;
				
				newShardDisplayer = (ExchangeShardDisplayer)Instantiate(exchangeRootPrefab);
				newShardDisplayer.myTF.parent = exchangeRootRoot;
				newShardDisplayer.Inti(PlayerData.singleTon.partShards[i]);
				newShardDisplayer.gameObject.SetActive(true);
			}
		}
		
		exchangeRootPanel.transform.localPosition = exchangeRootPosition;
		exchangeRootPanel.clipRange = new Vector4(exchangeRootPanel.clipRange.x,0,exchangeRootPanel.clipRange.z,exchangeRootPanel.clipRange.w);
		exchangeRootPanel.clipRange = new Vector4(0,exchangeRootPanel.clipRange.y,exchangeRootPanel.clipRange.z,exchangeRootPanel.clipRange.w);
		
		
		exchangeRootTable.Reposition();
		
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	
		
	/// <summary>
	/// Storage type 0 sends chip_id to equip/synth_chip/; the other types send tchip_id to
	/// equip/synth_tchip/. On a valid reply the first new item from "parts" is shown in a popup and
	/// the shard list is rebuilt. An invalid reply changes nothing.
	/// </summary>
	public IEnumerator ShardExchange (string shardId)
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		if(stroageType == 0)
		{
			form.AddField("chip_id",shardId);
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/synth_chip/", form,resultHash,true));
		}
		else
		{
			form.AddField("tchip_id",shardId);
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/synth_tchip/", form,resultHash,true));
		}
		
		if(resultHash.isValid)
		{
			List<EquipInstance> newEqArray = RandomEquipManager.ImportEquips(resultHash.hash["parts"] as Hashtable);
			if(newEqArray.Count > 0)
			{
				PopupManager.SetCallBack(null,string.Empty);
				PopupManager.CallEquipDisplayer(newEqArray[0], "OK");
			}
			
			StartCoroutine(GotoShardExchange());
		}

	}
	
	
	public IEnumerator BackFromShardExchange()
	{
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		modeSelectRoot.SetActive(true);
		exchangeRootGO.SetActive(false);
		
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	/// <summary>
	/// Returns true at the first valid item with rarity 4 or more or level 20 or more. For example,
	/// a rarity 3, level 25 item returns true. Invalid items are skipped, and an empty list returns
	/// false.
	/// </summary>
	public bool CheckEquipListValue(List<EquipInstance> equipList)
	{
		for(i=0;i<equipList.Count;i++)
		{
			if(!equipList[i].isValid)
				continue;
			
			if(equipList[i].myRarity >= 4 || equipList[i].myLevel >= 20)
				return true;
		}
		return false;
	}
}
