/*
 * Drives four upgrade screens for the target held in selectedUpgradeTarget: strengthening a tank
 * by consuming other parts, levelling equipment for money, levelling a driver with UDRV_1 items,
 * and evolving a tank with materials. Each entry method stores the target and starts a Reflesh
 * coroutine. That coroutine wraps its work in either the loading animation or upgradeAnimSpt,
 * activates one of the RootGroups and fills labels from the target's properties. Confirm methods
 * charge money through PlayerData, post a WWWForm through NetDatatransformer, reload the target
 * from the reply and rerun the matching Reflesh with animation. When an item check fails, Update
 * polls that item's count and refreshes the screen once the count changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security;

/// <summary>
/// The entry methods all overwrite the shared selectedUpgradeTarget, so starting one screen
/// replaces the target of whichever screen was open before.
/// </summary>
[System.Serializable]
public class StrengthenManager : MonoBehaviour
{
	[NonSerialized]
	public static StrengthenManager singleTon;
	[NonSerialized]
	public static bool needCloseCamera;
	[NonSerialized]
	public static string CSContainsValue = "There are part(s) with high value or level, are you sure?{l}列表中包含了高稀有度/高等级的军备，请进行确认。";
	public GameObject myRoot;
	public Camera myCamera;
	/// <summary>
	/// Index 0 is shown on the equipment and driver screens, index 1 on the tank strengthen and
	/// evolve screens.
	/// </summary>
	public GameObject[] background;
	/// <summary>
	/// One group per screen: 0 tank strengthen, 1 equipment, 2 driver, 3 evolve; every Reflesh
	/// coroutine sets all four so only its own stays active.
	/// </summary>
	public GameObject[] RootGroups;
	public GameObject StrengthenGroup;
	public GameObject[] StrengthenDownGroup;
	public UITexture bigIconPicture;
	public GameObject[] tankStars;
	/// <summary>
	/// Centre and step of the tank star row, measured in Start from the authored positions of the
	/// first two stars; SetTankStars lays the visible stars out around this centre.
	/// </summary>
	private float tankStarPosX;
	private float tankStarSpacing;
	public GameObject[] infoGroups;
	public UIFilledSprite[] levelBar;
	public UILabel[] equipInfos;
	public UILabel[] equipUpgradeInfos;
	public GameObject[] tankUpgradeJiantou;
	public GameObject[] QiangHuaBtn;
	public GameObject equipSelectGroup;
	public GameObject itemUpgradeGroup;
	public Animation itemUpgradeGroupAnim;
	[NonSerialized]
	public static EquipInstance spEquip;
	/// <summary>
	/// Candidates listed in the disassemble selection view, rebuilt each time that view opens.
	/// </summary>
	public List<EquipInstance> allParts = new List<EquipInstance>();
	public EquipInstance selectedUpgradeTarget;
	/// <summary>
	/// Experience the target still needs to reach its cap, taken from GetExpToMax on each refresh;
	/// DisPart and ForceSelectUpgrade refuse more parts once the selected ones provide this much.
	/// </summary>
	public float equipMaxExp;
	/// <summary>
	/// Parts chosen to be consumed into the tank; a non-empty list switches RefleshUpgradeInfo to
	/// its server preview layout.
	/// </summary>
	public List<EquipInstance> disassembleParts = new List<EquipInstance>();
	/// <summary>
	/// Copy of disassembleParts taken when the selection view opens, so CancelUpgradDisassemble can
	/// put the earlier choice back.
	/// </summary>
	public List<EquipInstance> tempDisassembleParts = new List<EquipInstance>();
	public Transform upgradeDisassembleRoot;
	public UITable upgradeDisassembleTable;
	public UIPanel upgradeDisassemblePanel;
	/// <summary>
	/// Authored panel position saved in Start and restored whenever the list is rebuilt.
	/// </summary>
	public Vector3 upgradeDisassemblePosition;
	public StrengthenPartDisplayer upgradeDisassemblePrefab;
	public Transform upgradeResultRoot;
	public UITable upgradeResultTable;
	public UIPanel upgradeResultPanel;
	public Vector3 upgradeResultPosition;
	public StrengthenResultDisplayer upgradeResultPrefab;
	public UpgradeAnimListener upgradeAnimSpt;
	public TurtPosReporter myTurtReporterTankBack;
	public TurtPosReporter myTurtReporterEquipBack;
	public UILabel equipName;
	public UITexture equipIconPicture;
	public GameObject[] equipStars;
	private float equipStarsPosX;
	private float equipStarsSpacing;
	public UILabel[] equipInfo1;
	public UILabel[] equipInfo2;
	public GameObject[] equipUpgradeJiantou;
	public UILabel equipNeedMoney;
	public MechArm myMechArm;
	public UILabel driverName;
	public UITexture driverIconPicture;
	public GameObject[] driverStars;
	private float driverStarsPosX;
	private float driverStarsSpacing;
	public UILabel[] driverInfo1;
	public UILabel[] driverInfo2;
	public GameObject[] driverUpgradeJiantou;
	public UILabel driverSurBookNum;
	public UILabel driverCurBookNum;
	public UILabel driverXHJQ;
	/// <summary>
	/// Owned UDRV_1 count at the last driver refresh; Update compares it with the live count while
	/// countAutoCheckType is 3.
	/// </summary>
	private int driverBookCount;
	/// <summary>
	/// Upper bound for the chosen book count: the lower of what is owned and what the remaining
	/// experience needs.
	/// </summary>
	private int driverBookMaxCount;
	/// <summary>
	/// Number of books the player has chosen to use; the stepper methods keep it between min(1,
	/// max) and driverBookMaxCount.
	/// </summary>
	private int driverBookCurCount;
	public GameObject[] upgradeGroups;
	public UILabel[] upgradeTankName;
	public UITexture[] upgradeIconPicture;
	public UILabel[] upgradeInfo1;
	public UILabel[] upgradeInfo2;
	public UILabel[] upgradeInfo3;
	public GameObject[] upgradeJiantou1;
	public GameObject[] upgradeJiantou2;
	public UIFilledSprite[] upgradeLevelBar;
	public UILabel upgradeNeedMoney;
	public Transform[] upgradeMaterialTF;
	/// <summary>
	/// Cost read from the last evolution preview; ConfirmEvolveTank charges this amount, so a
	/// preview has to run first.
	/// </summary>
	private int upgradeNeedMoneyValue;
	/// <summary>
	/// The preview's "stuff" table mapping item key to required count as a string; read again by
	/// ConfirmEvolveTank to check each item.
	/// </summary>
	private Hashtable upgradeMaterialHash;
	/// <summary>
	/// True when the preview's tank requirement is met or there is none; ConfirmEvolveTank stops
	/// with a popup while it is false.
	/// </summary>
	private bool upgradeHaveTank;
	/// <summary>
	/// Selects what Update polls: 3 watches the UDRV_1 count, 4 watches upgradeCurrMaterialKey; -1
	/// and any other value disable polling.
	/// </summary>
	private int countAutoCheckType;
	/// <summary>
	/// Key and count of the first evolution material whose check failed, recorded for the polling
	/// in Update.
	/// </summary>
	private string upgradeCurrMaterialKey;
	private int upgradeCurrMaterialCount;
	[NonSerialized]
	public static string CSYes = "Yes{l}确认";
	[NonSerialized]
	public static string CSNo = "No{l}取消";
	/// <summary>
	/// Shared loop counters used by many methods and coroutines; a loop that uses them must not
	/// yield inside its body, or another method can overwrite the value.
	/// </summary>
	private int i;
	private int j;
	private int k;
	/// <summary>
	/// Scratch ratio of current to next-level experience, reused between the bar fill and the
	/// percent label.
	/// </summary>
	private float tmpNum;

	/// <summary>
	/// Requires at least two entries in each of tankStars, equipStars and driverStars, since the
	/// star layout is measured from indices 0 and 1.
	/// </summary>
	public virtual void Start()
	{
		if ( !singleTon )
		{
			singleTon = this;
			// myRoot is kept separately from this object, so both are marked to survive scene
			// loads, and a duplicate instance destroys both.
			DontDestroyOnLoad(myRoot);
			DontDestroyOnLoad(gameObject);
			myRoot.SetActive(false);
			// Saved so each list rebuild can return its scroll panel to the authored starting
			// view.
			upgradeDisassemblePosition = upgradeDisassemblePanel.transform.localPosition;
			upgradeResultPosition = upgradeResultPanel.transform.localPosition;
			// Example: stars authored at x = -20 and x = 20 give a centre of 0 and a spacing of
			// 40.
			tankStarPosX = ( tankStars[ 0 ].transform.localPosition.x + tankStars[ 1 ].transform.localPosition.x ) / 2;
			tankStarSpacing = tankStars[ 1 ].transform.localPosition.x - tankStars[ 0 ].transform.localPosition.x;
			equipStarsPosX = ( equipStars[ 0 ].transform.localPosition.x + equipStars[ 1 ].transform.localPosition.x ) / 2;
			equipStarsSpacing = equipStars[ 1 ].transform.localPosition.x - equipStars[ 0 ].transform.localPosition.x;
			driverStarsPosX = ( driverStars[ 0 ].transform.localPosition.x + driverStars[ 1 ].transform.localPosition.x ) / 2;
			driverStarsSpacing = driverStars[ 1 ].transform.localPosition.x - driverStars[ 0 ].transform.localPosition.x;
		}
		else
		{
			// A second copy, for example from reloading the scene that holds this object, removes
			// itself so singleTon stays the first instance.
			Destroy(myRoot);
			Destroy(gameObject);
		}
	}

	public virtual void Update()
	{
		// StartCoroutine runs a coroutine up to its first yield at once, and both refreshes set
		// countAutoCheckType to -1 there, so one count change triggers only one refresh.
		if ( countAutoCheckType == 3 )
		{
			if ( driverBookCount != ItemManager.singleTon.myItemDic[ "UDRV_1" ].count )
			{
				StartCoroutine_Auto(RefleshDriverUpgradeInfo(false));
			}
		}
		else
		{
			if ( countAutoCheckType == 4 )
			{
				// The indexer expects upgradeCurrMaterialKey to still be present in myItemDic.
				if ( upgradeCurrMaterialCount != ItemManager.singleTon.myItemDic[ upgradeCurrMaterialKey ].count )
				{
					RefleshEvolveTankInfo();
				}
			}
		}
	}

	public virtual void UpgradeTank( EquipInstance equip )
	{
		// A null target is ignored; otherwise the consumed-part list is emptied so the new tank
		// starts with nothing selected.
		if ( equip != null )
		{
			disassembleParts.Clear();
			selectedUpgradeTarget = equip;
			RefleshUpgradeInfo();
		}
	}

	/// <summary>
	/// Unlike UpgradeTank, the equipment and driver paths leave disassembleParts as they are,
	/// because those screens do not read it.
	/// </summary>
	public virtual void UpgradeEquip( EquipInstance equip )
	{
		if ( equip != null )
		{
			selectedUpgradeTarget = equip;
			StartCoroutine_Auto(RefleshEquipUpgradeInfo(false));
		}
	}

	public virtual void UpgradeDriver( EquipInstance equip )
	{
		if ( equip != null )
		{
			selectedUpgradeTarget = equip;
			StartCoroutine_Auto(RefleshDriverUpgradeInfo(false));
		}
	}

	public virtual void EvolveTank( EquipInstance equip )
	{
		if ( equip != null )
		{
			selectedUpgradeTarget = equip;
			RefleshEvolveTankInfo();
		}
	}

	/// <summary>
	/// Parameterless form that runs the tank refresh with the loading animation instead of the
	/// upgrade animation.
	/// </summary>
	public virtual void RefleshUpgradeInfo()
	{
		StartCoroutine_Auto(RefleshUpgradeInfo(false));
	}

	/// <summary>
	/// Rebuilds the tank strengthen screen. With needAnim it plays upgradeAnimSpt around the
	/// rebuild and holds the UICamera flag; without it, it wraps the rebuild in the loading
	/// animation. An invalid or null target does nothing at all.
	/// </summary>
	public virtual IEnumerator RefleshUpgradeInfo( bool needAnim )
	{
		if ( selectedUpgradeTarget != null && selectedUpgradeTarget.isValid )
		{
			// The item-upgrade panel is closed first, so it never stays open over the rebuilt
			// screen.
			CloseUsingItemUI();
			if ( needAnim )
			{
				if ( !UICamera.noFuckingControl )
				{
					UICamera.noFuckingControl = true;
				}
				yield return StartCoroutine_Auto(upgradeAnimSpt.StartAnim());
			}
			else
			{
				yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
			}
			// The tutorial reporter is switched off during the rebuild and switched back on at the
			// end of the animated path.
			if ( myTurtReporterTankBack )
			{
				myTurtReporterTankBack.enabled = false;
			}
			needCloseCamera = true;
			myRoot.SetActive(true);
			myCamera.clearFlags = CameraClearFlags.SolidColor;
			background[ 0 ].SetActive(false);
			background[ 1 ].SetActive(true);
			RootGroups[ 0 ].SetActive(true);
			RootGroups[ 1 ].SetActive(false);
			RootGroups[ 2 ].SetActive(false);
			RootGroups[ 3 ].SetActive(false);
			StrengthenGroup.SetActive(true);
			equipSelectGroup.SetActive(false);
			equipMaxExp = selectedUpgradeTarget.GetExpToMax();
			// With parts selected, the screen shows a before/after preview from the server; with
			// none, it shows only the current stats.
			if ( disassembleParts.Count > 0 )
			{
				StrengthenDownGroup[ 0 ].SetActive(false);
				StrengthenDownGroup[ 1 ].SetActive(true);
				infoGroups[ 0 ].SetActive(false);
				infoGroups[ 1 ].SetActive(true);
				QiangHuaBtn[ 0 ].SetActive(true);
				QiangHuaBtn[ 1 ].SetActive(false);
				bigIconPicture.material.mainTexture = selectedUpgradeTarget.GetBigIcon();
				bigIconPicture.gameObject.SetActive(false);
				bigIconPicture.gameObject.SetActive(true);
				SetTankStars(selectedUpgradeTarget.myRarity);
				StrengthenResultDisplayer newResult = null;
				// Previous result entries are destroyed before new ones are added below, so
				// entries do not pile up across refreshes.
				foreach ( Transform child in upgradeResultRoot )
				{
					Destroy(child.gameObject);
				}
				// The preview request sends the target and the selected parts; the reply's "part"
				// is loaded into a throwaway newEquip used only for comparison, and the target
				// itself does not change.
				var form = new WWWForm();
				var resultHash = new NetDataHash();
				form.AddField("des_id", selectedUpgradeTarget.webId);
				form.AddField("dis_part_list", RandomEquipManager.ExportEquipsToIndexString(disassembleParts));
				yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/upgrade/preview/", form, resultHash, true));
				if ( resultHash.isValid )
				{
					var newEquip = new EquipInstance();
					try
					{
						newEquip.IntiDataFromWeb(null, resultHash.hash[ "part" ] as Hashtable);
						// Example: myExp 30 and myNextExp 120 give 0.25, a quarter-filled bar and
						// "25%"; myNextExp 0 or below fills the bar and shows "--".
						tmpNum = ( ( selectedUpgradeTarget.myNextExp <= 0 ) ? 1 : ( selectedUpgradeTarget.myExp * 1f / selectedUpgradeTarget.myNextExp ) );
						levelBar[ 1 ].fillAmount = tmpNum;
						equipUpgradeInfos[ 0 ].text = selectedUpgradeTarget.RefleshNguiColorName(false);
						equipUpgradeInfos[ 1 ].text = "等级    " + selectedUpgradeTarget.myLevel;
						// Each arrow and "+N" label appears only when the preview exceeds the
						// current value; equal or lower values leave the label empty and the arrow
						// hidden.
						tankUpgradeJiantou[ 0 ].SetActive(( ( newEquip.myLevel - selectedUpgradeTarget.myLevel ) > 0 ));
						equipUpgradeInfos[ 2 ].text = ( ( ( newEquip.myLevel - selectedUpgradeTarget.myLevel ) <= 0 ) ? string.Empty : ( "+" + ( newEquip.myLevel - selectedUpgradeTarget.myLevel ) ) );
						equipUpgradeInfos[ 3 ].text = ( ( selectedUpgradeTarget.myNextExp <= 0 ) ? "--" : Mathf.Floor(( tmpNum * 100 )).ToString() ) + "%";
						equipUpgradeInfos[ 4 ].text = "统率    " + selectedUpgradeTarget.GetProp("BuildCost");
						equipUpgradeInfos[ 5 ].text = selectedUpgradeTarget.GetAPorpStrForPopupDisplay("damage1");
						tankUpgradeJiantou[ 1 ].SetActive(( ( ( newEquip.GetProp("damage1") - selectedUpgradeTarget.GetProp("damage1") ) > 0 ) ));
						equipUpgradeInfos[ 6 ].text = ( ( ( ( newEquip.GetProp("damage1") - selectedUpgradeTarget.GetProp("damage1") ) <= 0 ) ) ? string.Empty : ( "+" + ( newEquip.GetProp("damage1") - selectedUpgradeTarget.GetProp("damage1") ).ToString("f0") ) );
						equipUpgradeInfos[ 7 ].text = selectedUpgradeTarget.GetAPorpStrForPopupDisplay("HP");
						tankUpgradeJiantou[ 2 ].SetActive(( ( ( newEquip.GetProp("HP") - selectedUpgradeTarget.GetProp("HP") ) > 0 ) ));
						equipUpgradeInfos[ 8 ].text = ( ( ( ( newEquip.GetProp("HP") - selectedUpgradeTarget.GetProp("HP") ) <= 0 ) ) ? string.Empty : ( "+" + ( newEquip.GetProp("HP") - selectedUpgradeTarget.GetProp("HP") ).ToString("f0") ) );
						equipUpgradeInfos[ 9 ].text = selectedUpgradeTarget.GetAPorpStrForPopupDisplay("Armor");
						tankUpgradeJiantou[ 3 ].SetActive(( ( ( newEquip.GetProp("Armor") - selectedUpgradeTarget.GetProp("Armor") ) > 0 ) ));
						equipUpgradeInfos[ 10 ].text = ( ( ( ( newEquip.GetProp("Armor") - selectedUpgradeTarget.GetProp("Armor") ) <= 0 ) ) ? string.Empty : ( "+" + ( newEquip.GetProp("Armor") - selectedUpgradeTarget.GetProp("Armor") ).ToString("f1") ) );
						equipUpgradeInfos[ 11 ].text = selectedUpgradeTarget.GetAPorpStrForPopupDisplay("prc1");
						tankUpgradeJiantou[ 4 ].SetActive(( ( ( newEquip.GetProp("prc1") - selectedUpgradeTarget.GetProp("prc1") ) > 0 ) ));
						equipUpgradeInfos[ 12 ].text = ( ( ( ( newEquip.GetProp("prc1") - selectedUpgradeTarget.GetProp("prc1") ) <= 0 ) ) ? string.Empty : ( "+" + ( newEquip.GetProp("prc1") - selectedUpgradeTarget.GetProp("prc1") ).ToString("f1") ) );
						// Shown cost is the sum of GetMoneyForExp over the selected parts,
						// truncated to int after each addition; RealConfirmDis charges the same
						// sum.
						k = 0;
						for ( i = 0; i < disassembleParts.Count; ++i )
						{
							k = (int)( k + disassembleParts[ i ].GetMoneyForExp() );
						}
						equipUpgradeInfos[ 13 ].text = "强化花费 " + k;
						equipUpgradeInfos[ 14 ].text = "现有金钱 " + PlayerData.singleTon.playerMoney;
					}
					catch ( Exception )
					{
						Debug.Log("upgrade preview failed");
					}
				}
				// Result entries are built from the local selection, so they appear even when the
				// preview request or its parsing failed.
				for ( i = 0; i < disassembleParts.Count; ++i )
				{
					newResult = Instantiate(upgradeResultPrefab) as StrengthenResultDisplayer;
					newResult.myTF.parent = upgradeResultRoot;
					StartCoroutine_Auto(newResult.Inti(disassembleParts[ i ]));
					newResult.gameObject.SetActive(true);
				}
				// Restoring the saved position and zeroing the clip offsets returns the scrolled
				// list to its first rows.
				upgradeResultPanel.transform.localPosition = upgradeResultPosition;
				var clipRange = upgradeResultPanel.clipRange;
				clipRange.y = 0;
				upgradeResultPanel.clipRange = clipRange;
				clipRange = upgradeResultPanel.clipRange;
				clipRange.x = 0;
				upgradeResultPanel.clipRange = clipRange;
				upgradeResultTable.Reposition();
			}
			else
			{
				// Layout with no parts selected: current stats only, and the other button of
				// QiangHuaBtn.
				StrengthenDownGroup[ 0 ].SetActive(true);
				StrengthenDownGroup[ 1 ].SetActive(false);
				infoGroups[ 0 ].SetActive(true);
				infoGroups[ 1 ].SetActive(false);
				QiangHuaBtn[ 0 ].SetActive(false);
				QiangHuaBtn[ 1 ].SetActive(true);
				bigIconPicture.material.mainTexture = selectedUpgradeTarget.GetBigIcon();
				bigIconPicture.gameObject.SetActive(false);
				bigIconPicture.gameObject.SetActive(true);
				SetTankStars(selectedUpgradeTarget.myRarity);
				tmpNum = ( ( selectedUpgradeTarget.myNextExp <= 0 ) ? 1 : ( selectedUpgradeTarget.myExp * 1f / selectedUpgradeTarget.myNextExp ) );
				levelBar[ 0 ].fillAmount = tmpNum;
				equipInfos[ 0 ].text = selectedUpgradeTarget.RefleshNguiColorName(false);
				equipInfos[ 1 ].text = "等级    " + selectedUpgradeTarget.myLevel;
				// With myNextExp at or below 0, tmpNum is 1, so this label reads "100%" rather
				// than "--".
				equipInfos[ 2 ].text = string.Empty + Mathf.Floor(( tmpNum * 100 )) + "%";
				equipInfos[ 3 ].text = "统率    " + selectedUpgradeTarget.GetProp("BuildCost");
				equipInfos[ 4 ].text = selectedUpgradeTarget.GetAPorpStrForPopupDisplay("damage1");
				equipInfos[ 5 ].text = selectedUpgradeTarget.GetAPorpStrForPopupDisplay("HP");
				equipInfos[ 6 ].text = selectedUpgradeTarget.GetAPorpStrForPopupDisplay("Armor");
				equipInfos[ 7 ].text = selectedUpgradeTarget.GetAPorpStrForPopupDisplay("prc1");
				// Waits a frame, so both branches yield before the closing animation starts.
				yield return null;
			}
			if ( needAnim )
			{
				yield return StartCoroutine_Auto(upgradeAnimSpt.FinishAnim());
				if ( UICamera.noFuckingControl )
				{
					UICamera.noFuckingControl = false;
				}
				if ( myTurtReporterTankBack )
				{
					myTurtReporterTankBack.enabled = true;
				}
			}
			else
			{
				StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
			}
		}
	}

	/// <summary>
	/// Rebuilds the equipment upgrade screen, showing the current level against the next level.
	/// With needAnim, the mech arm first moves to the icon, offset by -5 on z; without it, the
	/// loading animation runs.
	/// </summary>
	public virtual IEnumerator RefleshEquipUpgradeInfo( bool needAnim )
	{
		if ( selectedUpgradeTarget != null && selectedUpgradeTarget.isValid )
		{
			if ( needAnim )
			{
				if ( !UICamera.noFuckingControl )
				{
					UICamera.noFuckingControl = true;
				}
				myMechArm.gameObject.SetActive(true);
				yield return StartCoroutine_Auto(myMechArm.Goto(equipIconPicture.transform.position + new Vector3(0, 0, -5)));
			}
			else
			{
				yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
			}
			if ( myTurtReporterEquipBack )
			{
				myTurtReporterEquipBack.enabled = false;
			}
			myRoot.SetActive(true);
			// This screen clears only depth, while the tank, driver and evolve screens clear to a
			// solid colour.
			myCamera.clearFlags = CameraClearFlags.Depth;
			background[ 0 ].SetActive(true);
			background[ 1 ].SetActive(false);
			RootGroups[ 0 ].SetActive(false);
			RootGroups[ 1 ].SetActive(true);
			RootGroups[ 2 ].SetActive(false);
			RootGroups[ 3 ].SetActive(false);
			equipMaxExp = selectedUpgradeTarget.GetExpToMax();
			equipName.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(selectedUpgradeTarget.myColor) + selectedUpgradeTarget.RefleshName() + "[-]";
			equipIconPicture.material.mainTexture = selectedUpgradeTarget.GetBigIcon();
			equipIconPicture.gameObject.SetActive(false);
			equipIconPicture.gameObject.SetActive(true);
			SetEquipStars(selectedUpgradeTarget.myRarity);
			// The label shows the same GetMoneyForExp amount that EquipDataCom charges.
			equipNeedMoney.text = "本次强化消耗金钱  $ " + selectedUpgradeTarget.GetMoneyForExp();
			equipInfo1[ 0 ].text = "等级  " + selectedUpgradeTarget.myLevel;
			equipInfo2[ 0 ].text = "等级  " + ( selectedUpgradeTarget.myLevel + 1 );
			equipUpgradeJiantou[ 0 ].SetActive(true);
			List<string> keyList;
			keyList = selectedUpgradeTarget.GetPropKeyList();
			// Row 0 holds the level, and row i+1 holds property key i. Example: seven labels and
			// four keys fill rows 1–4 and blank rows 5–6.
			for ( i = 0; i < ( equipInfo1.Length - 1 ); ++i )
			{
				equipInfo1[ i + 1 ].text = ( ( ( i < keyList.Count ) ) ? selectedUpgradeTarget.GetAPorpStrForPopupDisplay(keyList[ i ]) : string.Empty );
				equipInfo2[ i + 1 ].text = ( ( ( i < keyList.Count ) ) ? selectedUpgradeTarget.GetAPorpStrForPopupDisplay(keyList[ i ], 1) : string.Empty );
				// The second argument of GetAPorpStrForPopupDisplay is the same offset that
				// RefleshDriverResultInfo passes as levelAdded; the arrow shows when the two
				// display strings differ.
				equipUpgradeJiantou[ i + 1 ].SetActive(( ( ( i < keyList.Count ) && ( selectedUpgradeTarget.GetAPorpStrForPopupDisplay(keyList[ i ]) != selectedUpgradeTarget.GetAPorpStrForPopupDisplay(keyList[ i ], 1) ) ) ));
			}
			// This animated path ends without a FinishAnim call; it only clears the UICamera flag
			// and re-enables the tutorial reporter.
			if ( needAnim )
			{
				if ( UICamera.noFuckingControl )
				{
					UICamera.noFuckingControl = false;
				}
				if ( myTurtReporterEquipBack )
				{
					myTurtReporterEquipBack.enabled = true;
				}
			}
			else
			{
				StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
			}
		}
	}

	/// <summary>
	/// Both confirm buttons share EquipDataCom and differ only in the service path posted.
	/// </summary>
	public virtual void ConfirmAutoUpgradeEquip()
	{
		StartCoroutine_Auto(EquipDataCom("equip/teqp/auto_upgrade/"));
	}

	public virtual void ConfirmUpgradeEquip()
	{
		StartCoroutine_Auto(EquipDataCom("equip/teqp/upgrade/"));
	}

	/// <summary>
	/// Charges the target's GetMoneyForExp and posts the request. The target's level may not reach
	/// or pass the player's level; at that cap, a popup shows and nothing is sent.
	/// </summary>
	public virtual IEnumerator EquipDataCom( string servicePath )
	{
		if ( ( selectedUpgradeTarget != null ) && ( selectedUpgradeTarget.myLevel >= PlayerData.singleTon.playerLevel ) )
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Upgrade_LevelMaxedOut"), "OK");
		}
		else
		{
			// The money is only checked before the request; the server's reply sets the balance.
			if ( PlayerData.singleTon.AddOrConsumeMoney((int)( -( selectedUpgradeTarget.GetMoneyForExp() ) )) )
			{
				var form = new WWWForm();
				var resultHash = new NetDataHash();
				form.AddField("tpkg_id", selectedUpgradeTarget.webId);
				yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData(servicePath, form, resultHash, true));
				if ( resultHash.isValid )
				{
					try
					{
						// The reply's "teqp" table overwrites the target's data in place, so every
						// list that holds the same instance sees the new level.
						selectedUpgradeTarget.IntiDataFromWeb(null, resultHash.hash[ "teqp" ] as Hashtable);
					}
					catch ( Exception )
					{
						Debug.Log("upgrade failed");
					}
					// Waits for the animated refresh to finish before the battle rank is
					// recalculated.
					yield return StartCoroutine_Auto(RefleshEquipUpgradeInfo(true));
					Debug.Log("open the door you motherfucker!");
					PlayerData.singleTon.CountBattleRank();
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the driver screen: current level and experience on the left, and the book count
	/// range used by the stepper methods.
	/// </summary>
	public virtual IEnumerator RefleshDriverUpgradeInfo( bool needAnim )
	{
		// Opening the screen stops any pending poll; ConfirmUpgradeDriver turns it back on when
		// the book check fails.
		countAutoCheckType = -1;
		if ( selectedUpgradeTarget != null && selectedUpgradeTarget.isValid )
		{
			if ( needAnim )
			{
				if ( !UICamera.noFuckingControl )
				{
					UICamera.noFuckingControl = true;
				}
				yield return StartCoroutine_Auto(upgradeAnimSpt.StartAnim());
			}
			else
			{
				yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
			}
			StrengthenManager.needCloseCamera = true;
			myRoot.SetActive(true);
			myCamera.clearFlags = CameraClearFlags.SolidColor;
			background[ 0 ].SetActive(true);
			background[ 1 ].SetActive(false);
			RootGroups[ 0 ].SetActive(false);
			RootGroups[ 1 ].SetActive(false);
			RootGroups[ 2 ].SetActive(true);
			RootGroups[ 3 ].SetActive(false);
			equipMaxExp = selectedUpgradeTarget.GetExpToMax();
			driverName.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(selectedUpgradeTarget.myColor) + selectedUpgradeTarget.RefleshName() + "[-]";
			driverIconPicture.material.mainTexture = selectedUpgradeTarget.GetBigIcon();
			driverIconPicture.gameObject.SetActive(false);
			driverIconPicture.gameObject.SetActive(true);
			SetDriverStars(selectedUpgradeTarget.myRarity);
			driverInfo1[ 0 ].text = "等级  " + selectedUpgradeTarget.myLevel;
			// Experience is a whole percent of the next level's requirement; "--" shows when
			// myNextExp is at or below 0.
			driverInfo1[ 1 ].text = "经验  " + ( ( selectedUpgradeTarget.myNextExp <= 0 ) ? "--" : Mathf.Floor(( ( selectedUpgradeTarget.myExp * 1f / selectedUpgradeTarget.myNextExp ) * 100 )).ToString() ) + "%";
			List<string> keyList;
			keyList = selectedUpgradeTarget.GetPropKeyList();
			// Rows 0 and 1 hold level and experience, and row i+2 holds property key i; extra rows
			// are blanked.
			for ( i = 0; i < ( driverInfo1.Length - 2 ); ++i )
			{
				driverInfo1[ i + 2 ].text = ( ( ( i < keyList.Count ) ) ? selectedUpgradeTarget.GetAPorpStrForPopupDisplay(keyList[ i ]) : string.Empty );
			}
			// Snapshot for Update, which refreshes this screen when the owned count moves away
			// from it.
			driverBookCount = ItemManager.singleTon.myItemDic[ "UDRV_1" ].count;
			driverSurBookNum.text = string.Empty + driverBookCount;
			float allEqNeedUpgradeExp;
			allEqNeedUpgradeExp = equipMaxExp;
			float allBookNeed;
			// Example: 1200 experience left with books worth 500 each gives 2.4, rounded up to 3;
			// owning 5 sets the max to 3, and the chosen count starts at 1.
			allBookNeed = ( allEqNeedUpgradeExp / ItemManager.singleTon.myItemDic[ "UDRV_1" ].effect );
			driverBookMaxCount = (int)Mathf.Min(Mathf.Ceil(allBookNeed), driverBookCount);
			// With no books owned, both the max and the chosen count are 0.
			driverBookCurCount = Mathf.Min(1, driverBookMaxCount);
			RefleshDriverResultInfo();
			if ( needAnim )
			{
				yield return StartCoroutine_Auto(upgradeAnimSpt.FinishAnim());
				if ( UICamera.noFuckingControl )
				{
					UICamera.noFuckingControl = false;
				}
			}
			else
			{
				StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
			}
		}
	}

	/// <summary>
	/// Predicts the driver's result locally from the chosen book count, with no server call, and
	/// resets polling.
	/// </summary>
	public virtual void RefleshDriverResultInfo()
	{
		countAutoCheckType = -1;
		float addedExp;
		addedExp = ( driverBookCurCount * ItemManager.singleTon.myItemDic[ "UDRV_1" ].effect );
		float newExp;
		newExp = ( selectedUpgradeTarget.myExp + addedExp );
		int levelAdded;
		levelAdded = 0;
		// Cost of the level being left is (rarity+1)×10×(level−1)² + (rarity+1)×200. Example:
		// rarity 2, level 3, 100 exp plus 2 books of 500: 1100 ≥ 720, leaving 380 and one level;
		// the next cost is 870, so the loop stops.
		while ( newExp >= ( ( ( ( selectedUpgradeTarget.myRarity + 1 ) * 10 * Mathf.Pow(( selectedUpgradeTarget.myLevel + levelAdded - 1 ), 2) ) + ( ( selectedUpgradeTarget.myRarity + 1 ) * 200 ) ) ) )
		{
			newExp -= ( ( ( ( selectedUpgradeTarget.myRarity + 1 ) * 10 * Mathf.Pow(( selectedUpgradeTarget.myLevel + levelAdded - 1 ), 2) ) + ( ( selectedUpgradeTarget.myRarity + 1 ) * 200 ) ) );
			++levelAdded;
		}
		driverInfo2[ 0 ].text = "等级  " + ( selectedUpgradeTarget.myLevel + levelAdded );
		driverUpgradeJiantou[ 0 ].SetActive(( levelAdded > 0 ));
		// The remainder is shown against the next level's cost; in the example, 380 / 870 gives
		// "43%".
		driverInfo2[ 1 ].text = "经验  " + Mathf.Floor(( newExp / ( ( ( ( selectedUpgradeTarget.myRarity + 1 ) * 10 * Mathf.Pow(( selectedUpgradeTarget.myLevel + levelAdded - 1 ), 2) ) + ( ( selectedUpgradeTarget.myRarity + 1 ) * 200 ) ) ) ) * 100) + "%";
		driverUpgradeJiantou[ 1 ].SetActive(true);
		List<string> keyList;
		keyList = selectedUpgradeTarget.GetPropKeyList();
		for ( i = 0; i < ( driverInfo2.Length - 2 ); ++i )
		{
			// Property rows use levelAdded as the offset, so they preview the stats at the
			// predicted level; arrows show only where the display string changes.
			driverInfo2[ i + 2 ].text = ( ( ( i < keyList.Count ) ) ? selectedUpgradeTarget.GetAPorpStrForPopupDisplay(keyList[ i ], levelAdded) : string.Empty );
			driverUpgradeJiantou[ i + 2 ].SetActive(( ( ( i < keyList.Count ) && ( selectedUpgradeTarget.GetAPorpStrForPopupDisplay(keyList[ i ]) != selectedUpgradeTarget.GetAPorpStrForPopupDisplay(keyList[ i ], levelAdded) ) ) ));
		}
		driverCurBookNum.text = string.Empty + driverBookCurCount;
		// Cost is books × item effect × 15. Example: 2 × 500 × 15 = 15000; ConfirmUpgradeDriver
		// charges the same amount.
		driverXHJQ.text = "消耗金钱 $ " + ( driverBookCurCount * ItemManager.singleTon.myItemDic[ "UDRV_1" ].effect * 15 ) + " 现有金钱 $ " + PlayerData.singleTon.playerMoney;
	}

	/// <summary>
	/// Confirms the driver upgrade in this order: level cap, then money charge, then book check,
	/// then request. A failed book check turns on polling mode 3 instead of sending anything.
	/// </summary>
	public virtual IEnumerator ConfirmUpgradeDriver()
	{
		countAutoCheckType = -1;
		if ( ( selectedUpgradeTarget != null ) && ( selectedUpgradeTarget.myLevel >= PlayerData.singleTon.playerLevel ) )
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, "对象已进化到最高级", "OK");
		}
		else
		{
			// The money is checked before the item check and the server call; the server's reply
			// sets the balance.
			if ( PlayerData.singleTon.AddOrConsumeMoney((int)( -( driverBookCurCount * ItemManager.singleTon.myItemDic[ "UDRV_1" ].effect * 15 ) )) )
			{
				// Mathf.Max makes the check ask for at least one book even when the chosen count
				// is 0.
				if ( !ItemManager.singleTon.CheckItem("UDRV_1", Mathf.Max(1, driverBookCurCount), true) )
				{
					countAutoCheckType = 3;
				}
				else
				{
					var form = new WWWForm();
					var resultHash = new NetDataHash();
					form.AddField("tpkg_id", selectedUpgradeTarget.webId);
					// Item usage is sent as "key:count", for example "UDRV_1:2".
					form.AddField("prop_use", "UDRV_1:" + driverBookCurCount);
					yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/teqp/upgrade_driver/", form, resultHash, true));
					if ( resultHash.isValid )
					{
						try
						{
							selectedUpgradeTarget.IntiDataFromWeb(null, resultHash.hash[ "teqp" ] as Hashtable);
						}
						catch ( Exception )
						{
							Debug.Log("upgrade failed");
						}
						// The refresh is started without waiting, so the battle rank is
						// recalculated from the reloaded target while the animation still plays.
						StartCoroutine_Auto(RefleshDriverUpgradeInfo(true));
						Debug.Log("open the door you motherfucker!");
						PlayerData.singleTon.CountBattleRank();
					}
				}
			}
		}
	}

	public virtual void DriverUpgradeAdd()
	{
		// The count can only go up to driverBookMaxCount; clicks above it change nothing.
		driverBookCurCount = Mathf.Min(driverBookMaxCount, ( driverBookCurCount + 1 ));
		RefleshDriverResultInfo();
	}

	public virtual void DriverUpgradeDec()
	{
		// The lower bound is 1, or 0 when no book is owned. Example: max 3 and current 1 stays 1.
		driverBookCurCount = Mathf.Max(Mathf.Min(1, driverBookMaxCount), ( driverBookCurCount - 1 ));
		RefleshDriverResultInfo();
	}

	public virtual void DriverUpgradeToMax()
	{
		driverBookCurCount = driverBookMaxCount;
		RefleshDriverResultInfo();
	}

	public virtual void DriverUpgradeToMin()
	{
		driverBookCurCount = Mathf.Min(1, driverBookMaxCount);
		RefleshDriverResultInfo();
	}

	/// <summary>
	/// Parameterless form of the evolve refresh that shows the preview (index 0) with the loading
	/// animation.
	/// </summary>
	public virtual void RefleshEvolveTankInfo()
	{
		StartCoroutine_Auto(RefleshEvolveTankInfo(0));
	}

	/// <summary>
	/// Index 0 shows the before/after preview fetched from the server in upgradeGroups[0]. Index 1
	/// shows the finished result in upgradeGroups[1], wrapped in upgradeAnimSpt.
	/// </summary>
	public virtual IEnumerator RefleshEvolveTankInfo( int index )
	{
		countAutoCheckType = -1;
		if ( selectedUpgradeTarget != null && selectedUpgradeTarget.isValid )
		{
			if ( index == 1 )
			{
				if ( !UICamera.noFuckingControl )
				{
					UICamera.noFuckingControl = true;
				}
				yield return StartCoroutine_Auto(upgradeAnimSpt.StartAnim());
			}
			else
			{
				yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
			}
			StrengthenManager.needCloseCamera = true;
			myRoot.SetActive(true);
			myCamera.clearFlags = CameraClearFlags.SolidColor;
			background[ 0 ].SetActive(false);
			background[ 1 ].SetActive(true);
			RootGroups[ 0 ].SetActive(false);
			RootGroups[ 1 ].SetActive(false);
			RootGroups[ 2 ].SetActive(false);
			RootGroups[ 3 ].SetActive(true);
			upgradeGroups[ 0 ].SetActive(index == 0);
			upgradeGroups[ 1 ].SetActive(index == 1);
			equipMaxExp = selectedUpgradeTarget.GetExpToMax();
			if ( index == 0 )
			{
				// The left column shows the current target without comparison arrows.
				RefleshEquInfo(selectedUpgradeTarget, upgradeIconPicture[ 0 ], upgradeLevelBar[ 0 ], upgradeTankName[ 0 ], upgradeInfo1[ 0 ], upgradeInfo1[ 1 ], upgradeInfo1[ 2 ], upgradeInfo1[ 3 ], upgradeInfo1[ 4 ], upgradeInfo1[ 5 ], upgradeInfo1[ 6 ], upgradeInfo1[ 7 ], upgradeInfo1[ 8 ], upgradeInfo1[ 9 ], upgradeInfo1[ 10 ], upgradeInfo1[ 11 ]);
				var form = new WWWForm();
				var resultHash = new NetDataHash();
				form.AddField("des_id", selectedUpgradeTarget.webId);
				yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/evolution/preview/", form, resultHash, true));
				if ( resultHash.isValid )
				{
					var newEquip = new EquipInstance();
					try
					{
						newEquip.IntiDataFromWeb(null, resultHash.hash[ "part" ] as Hashtable);
						// The right column shows the preview, with upgradeJiantou1 arrows lit for
						// each stat that rises over the current target.
						RefleshEquInfo(newEquip, upgradeIconPicture[ 1 ], upgradeLevelBar[ 1 ], upgradeTankName[ 1 ], upgradeInfo2[ 0 ], upgradeInfo2[ 1 ], upgradeInfo2[ 2 ], upgradeInfo2[ 3 ], upgradeInfo2[ 4 ], upgradeInfo2[ 5 ], upgradeInfo2[ 6 ], upgradeInfo2[ 7 ], upgradeInfo2[ 8 ], upgradeInfo2[ 9 ], upgradeInfo2[ 10 ], upgradeInfo2[ 11 ], selectedUpgradeTarget, upgradeJiantou1);
						// "cost" arrives as a string and is kept for ConfirmEvolveTank to charge.
						upgradeNeedMoneyValue = int.Parse(resultHash.hash[ "cost" ] as string);
						upgradeNeedMoney.text = "进化消耗    $ " + upgradeNeedMoneyValue;
						// Every material slot is emptied first, so slots unused by this preview
						// stay blank.
						for ( i = 0; i < upgradeMaterialTF.Length; ++i )
						{
							foreach ( Transform child in upgradeMaterialTF[ i ] )
							{
								Destroy(child.gameObject);
							}
						}
						GenricIcon gi;
						int consumeIndex;
						consumeIndex = 0;
						gi = null;
						upgradeMaterialHash = ( resultHash.hash[ "stuff" ] as Hashtable );
						// One icon per material, in table order, into slots 0, 1, …. The label is
						// owned/required, red when short. Example: "5" required with 3 owned shows
						// "3/5" in red.
						foreach ( DictionaryEntry el in upgradeMaterialHash )
						{
							gi = GenricIcon.IntiAnIcon(upgradeMaterialTF[ consumeIndex ]);
							gi.IntiFromWebFormat("props", el.Key + "," + el.Value, false);
							gi.info.gameObject.transform.localScale = new Vector3(18, 18, 1);
							gi.info.text = string.Empty + ItemManager.singleTon.myItemDic[ el.Key as string ].count + "/" + el.Value;
							gi.info.color = ( ( int.Parse(el.Value as string) > ItemManager.singleTon.myItemDic[ el.Key as string ].count ) ) ? Color.red : Color.white;
							++consumeIndex;
						}
						// The tank requirement always uses slot 3. p_need[0] is shown first and
						// p_need[1] second; the requirement is met when [1] ≤ [0]. Example:
						// ["2","1"] shows "2/1" in white.
						if ( resultHash.hash.ContainsKey("p_need") && resultHash.hash.ContainsKey("dis_ids") )
						{
							gi = GenricIcon.IntiAnIcon(upgradeMaterialTF[ 3 ]);
							gi.IntiFromWebFormat(selectedUpgradeTarget.myAdvanceTypeKey, false);
							gi.info.gameObject.SetActive(true);
							gi.info.gameObject.transform.localScale = new Vector3(18, 18, 1);
							gi.info.text = string.Empty + ( resultHash.hash[ "p_need" ] as UnityScript.Lang.Array )[ 0 ] + "/" + ( resultHash.hash[ "p_need" ] as UnityScript.Lang.Array )[ 1 ];
							upgradeHaveTank = ( int.Parse(( resultHash.hash[ "p_need" ] as UnityScript.Lang.Array )[ 1 ] as string) <= int.Parse(( resultHash.hash[ "p_need" ] as UnityScript.Lang.Array )[ 0 ] as string) );
							gi.info.color = ( ( !upgradeHaveTank ) ) ? Color.red : Color.white;
						}
						else
						{
							// Without both keys no tank is required, so the confirm step passes
							// this check.
							upgradeHaveTank = true;
						}
					}
					catch ( Exception )
					{
						Debug.Log("upgrade preview failed");
					}
				}
			}
			else
			{
				if ( index == 1 )
				{
					// The result view keeps the arrows the last preview set, copied one by one
					// from upgradeJiantou1 to upgradeJiantou2.
					RefleshEquInfo(selectedUpgradeTarget, upgradeIconPicture[ 2 ], upgradeLevelBar[ 2 ], upgradeTankName[ 2 ], upgradeInfo3[ 0 ], upgradeInfo3[ 1 ], upgradeInfo3[ 2 ], upgradeInfo3[ 3 ], upgradeInfo3[ 4 ], upgradeInfo3[ 5 ], upgradeInfo3[ 6 ], upgradeInfo3[ 7 ], upgradeInfo3[ 8 ], upgradeInfo3[ 9 ], upgradeInfo3[ 10 ], upgradeInfo3[ 11 ]);
					for ( i = 0; i < upgradeJiantou1.Length; ++i )
					{
						upgradeJiantou2[ i ].SetActive(upgradeJiantou1[ i ].activeSelf);
					}
				}
			}
			if ( index == 1 )
			{
				yield return StartCoroutine_Auto(upgradeAnimSpt.FinishAnim());
				// During the "Upgrade_7.5" tutorial step, the flag is held for one second before
				// the step is skipped.
				if ( TurtManager.singleTon.GetCurProgress() == "Upgrade_7.5" )
				{
					UICamera.noFuckingControl = true;
					yield return new WaitForSeconds(1);
					UICamera.noFuckingControl = false;
					TurtManager.singleTon.SkipTurt("Upgrade_7.5");
				}
				if ( UICamera.noFuckingControl )
				{
					UICamera.noFuckingControl = false;
				}
			}
			else
			{
				StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
			}
		}
	}

	/// <summary>
	/// Confirms evolution in this order: evolution cap, money from the last preview, each material,
	/// the tank requirement, then the request.
	/// </summary>
	public virtual IEnumerator ConfirmEvolveTank()
	{
		countAutoCheckType = -1;
		if ( ( selectedUpgradeTarget != null ) && ( selectedUpgradeTarget.evolutionLevel >= selectedUpgradeTarget.evolutionLevelMax ) )
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Upgrade_LevelMaxedOut"), "OK");
		}
		else
		{
			if ( PlayerData.singleTon.AddOrConsumeMoney(-upgradeNeedMoneyValue) )
			{
				// The first item whose check fails records its key and count, switches Update to
				// mode 4 and ends the coroutine.
				foreach ( DictionaryEntry el in upgradeMaterialHash )
				{
					if ( !ItemManager.singleTon.CheckItem(el.Key as string, int.Parse(el.Value as string), true) )
					{
						countAutoCheckType = 4;
						upgradeCurrMaterialKey = el.Key as string;
						upgradeCurrMaterialCount = ItemManager.singleTon.myItemDic[ el.Key as string ].count;
						yield break;
					}
				}
				if ( !upgradeHaveTank )
				{
					PopupManager.SetCallBack(null, string.Empty);
					PopupManager.CallPopupOneButton("进化材料不足", "进化所使用材料战车，必须为未上阵的未进化战车。", "OK");
				}
				else
				{
					var form = new WWWForm();
					var resultHash = new NetDataHash();
					form.AddField("des_id", selectedUpgradeTarget.webId);
					yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/evolution/", form, resultHash, true));
					if ( resultHash.isValid )
					{
						try
						{
							selectedUpgradeTarget.IntiDataFromWeb(null, resultHash.hash[ "part" ] as Hashtable);
							// Parts listed in "dis_ids" were used up by the evolution and are
							// removed from the player's list one by one.
							foreach ( string arrayKey in ( resultHash.hash[ "dis_ids" ] as UnityScript.Lang.Array ) )
							{
								PlayerData.singleTon.RemoveAEquip(arrayKey);
							}
						}
						catch ( Exception )
						{
							Debug.Log("upgrade failed");
						}
						// The result view starts without waiting, as in the driver flow.
						StartCoroutine_Auto(RefleshEvolveTankInfo(1));
						Debug.Log("open the door you motherfucker!");
						PlayerData.singleTon.CountBattleRank();
					}
				}
			}
		}
	}

	/// <summary>
	/// Overload without comparison, for columns that show a single equipment.
	/// </summary>
	public virtual void RefleshEquInfo( EquipInstance myEquip, UITexture equipPic, UIFilledSprite lvBar, UILabel name, UILabel level, UILabel exper, UILabel command, UILabel damage1, UILabel hp, UILabel armor, UILabel prc1, UILabel speed, UILabel firerate1, UILabel range1, UILabel dps, UILabel equipType )
	{
		RefleshEquInfo(myEquip, equipPic, lvBar, name, level, exper, command, damage1, hp, armor, prc1, speed, firerate1, range1, dps, equipType, null, null);
	}

	/// <summary>
	/// Fills whichever of the passed widgets are non-null from myEquip; every widget argument may
	/// be null, and an invalid myEquip changes nothing.
	/// </summary>
	public virtual void RefleshEquInfo( EquipInstance myEquip, UITexture equipPic, UIFilledSprite lvBar, UILabel name, UILabel level, UILabel exper, UILabel command, UILabel damage1, UILabel hp, UILabel armor, UILabel prc1, UILabel speed, UILabel firerate1, UILabel range1, UILabel dps, UILabel equipType, EquipInstance oldEquip, GameObject[] arrow )
	{
		if ( myEquip != null && myEquip.isValid )
		{
			if ( equipPic )
			{
				equipPic.material.mainTexture = myEquip.GetBigIcon();
				equipPic.gameObject.SetActive(false);
				equipPic.gameObject.SetActive(true);
			}
			if ( lvBar )
			{
				lvBar.fillAmount = ( ( myEquip.myNextExp <= 0 ) ? 1 : ( myEquip.myExp * 1f / myEquip.myNextExp ) );
			}
			if ( name )
			{
				name.text = myEquip.RefleshNguiColorName(false);
			}
			if ( level )
			{
				level.text = "等级    " + myEquip.myLevel;
			}
			if ( exper )
			{
				exper.text = ( ( myEquip.myNextExp <= 0 ) ? "--" : Mathf.Floor(( myEquip.myExp * 1f / myEquip.myNextExp ) * 100).ToString() ) + "%";
			}
			if ( command )
			{
				command.text = "统率    " + myEquip.GetProp("BuildCost");
			}
			if ( damage1 )
			{
				damage1.text = myEquip.GetAPorpStrForPopupDisplay("damage1");
			}
			if ( hp )
			{
				hp.text = myEquip.GetAPorpStrForPopupDisplay("HP");
			}
			if ( armor )
			{
				armor.text = myEquip.GetAPorpStrForPopupDisplay("Armor");
			}
			if ( prc1 )
			{
				prc1.text = myEquip.GetAPorpStrForPopupDisplay("prc1");
			}
			if ( speed )
			{
				speed.text = myEquip.GetAPorpStrForPopupDisplay("Speed");
			}
			if ( firerate1 )
			{
				firerate1.text = myEquip.GetAPorpStrForPopupDisplay("firerate1");
			}
			if ( range1 )
			{
				range1.text = myEquip.GetAPorpStrForPopupDisplay("range1");
			}
			if ( dps )
			{
				dps.text = myEquip.GetAPorpStrForPopupDisplay("Dps");
			}
			if ( equipType )
			{
				// The type label is looked up as "VehicleType_" plus the VehicleType property
				// string.
				equipType.text = LocLang.GetLocString("VehicleType_" + myEquip.GetPropStr("VehicleType"));
			}
			// Arrows need at least eight entries, ordered damage1, HP, Armor, prc1, Speed,
			// firerate1, range1, Dps; each lights only on a strict increase.
			if ( ( oldEquip != null && oldEquip.isValid ) && ( arrow != null ) )
			{
				arrow[ 0 ].SetActive(( myEquip.GetProp("damage1") > oldEquip.GetProp("damage1") ));
				arrow[ 1 ].SetActive(( myEquip.GetProp("HP") > oldEquip.GetProp("HP") ));
				arrow[ 2 ].SetActive(( myEquip.GetProp("Armor") > oldEquip.GetProp("Armor") ));
				arrow[ 3 ].SetActive(( myEquip.GetProp("prc1") > oldEquip.GetProp("prc1") ));
				arrow[ 4 ].SetActive(( myEquip.GetProp("Speed") > oldEquip.GetProp("Speed") ));
				arrow[ 5 ].SetActive(( myEquip.GetProp("firerate1") > oldEquip.GetProp("firerate1") ));
				arrow[ 6 ].SetActive(( myEquip.GetProp("range1") > oldEquip.GetProp("range1") ));
				arrow[ 7 ].SetActive(( myEquip.GetProp("Dps") > oldEquip.GetProp("Dps") ));
			}
		}
	}

	/// <summary>
	/// Opens the list for choosing parts to consume, marking those already selected.
	/// </summary>
	public virtual IEnumerator RefleshEquipSelectInfo()
	{
		yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
		myRoot.SetActive(true);
		StrengthenGroup.SetActive(false);
		equipSelectGroup.SetActive(true);
		tempDisassembleParts.Clear();
		// Snapshot of the current choice; CancelUpgradDisassemble restores it.
		tempDisassembleParts.AddRange(disassembleParts);
		allParts.Clear();
		allParts = PlayerData.singleTon.GetAllParts(false, "Chassic");
		// The target is removed so it cannot be listed as material for itself.
		if ( allParts.Contains(selectedUpgradeTarget) )
		{
			allParts.Remove(selectedUpgradeTarget);
		}
		StrengthenPartDisplayer newDisPart = null;
		foreach ( Transform child in upgradeDisassembleRoot )
		{
			Destroy(child.gameObject);
		}
		// Destroy takes effect at the end of the frame, so waiting one frame removes the old rows
		// before new ones are added and the table repositions.
		yield return null;
		for ( i = 0; i < allParts.Count; ++i )
		{
			newDisPart = Instantiate(upgradeDisassemblePrefab) as StrengthenPartDisplayer;
			newDisPart.myTF.parent = upgradeDisassembleRoot;
			StartCoroutine_Auto(newDisPart.Inti(allParts[ i ]));
			newDisPart.gameObject.SetActive(true);
			// Rows for parts already in disassembleParts start checked.
			if ( disassembleParts.Contains(allParts[ i ]) )
			{
				newDisPart.DisplayCheck();
			}
		}
		upgradeDisassemblePanel.transform.localPosition = upgradeDisassemblePosition;
		var clipRange = upgradeDisassemblePanel.clipRange;
		clipRange.y = 0;
		upgradeDisassemblePanel.clipRange = clipRange;
		clipRange = upgradeDisassemblePanel.clipRange;
		clipRange.x = 0;
		upgradeDisassemblePanel.clipRange = clipRange;
		upgradeDisassembleTable.Reposition();
		StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
	}

	/// <summary>
	/// Shows the first starNum stars, centred on tankStarPosX. Example: starNum 3 and spacing 40
	/// around 0 put stars 0, 1 and 2 at -40, 0 and 40.
	/// </summary>
	public virtual void SetTankStars( int starNum )
	{
		for ( i = 0; i < tankStars.Length; ++i )
		{
			tankStars[ i ].SetActive(( i < starNum ));
			Vector3 starPos = tankStars[ i ].transform.localPosition;
			starPos.x = tankStarPosX - ( ( ( starNum - 1 ) / 2f - i ) * tankStarSpacing );
			tankStars[ i ].transform.localPosition = starPos;
		}
	}

	public virtual void SetEquipStars( int starNum )
	{
		for ( i = 0; i < equipStars.Length; ++i )
		{
			equipStars[ i ].SetActive(( i < starNum ));
			Vector3 starPos = equipStars[ i ].transform.localPosition;
			starPos.x = equipStarsPosX - ( ( ( starNum - 1 ) / 2f - i ) * equipStarsSpacing );
			equipStars[ i ].transform.localPosition = starPos;
		}
	}

	public virtual void SetDriverStars( int starNum )
	{
		for ( i = 0; i < driverStars.Length; ++i )
		{
			driverStars[ i ].SetActive(( i < starNum ));
			Vector3 starPos = driverStars[ i ].transform.localPosition;
			starPos.x = driverStarsPosX - ( ( ( starNum - 1 ) / 2f - i ) * driverStarsSpacing );
			driverStars[ i ].transform.localPosition = starPos;
		}
	}

	/// <summary>
	/// Opens the item-upgrade panel only below the level cap and only when CheckItem reports at
	/// least one UPART_1.
	/// </summary>
	public virtual void OpenUsingItemUI()
	{
		if ( ( selectedUpgradeTarget != null ) && ( selectedUpgradeTarget.myLevel >= PlayerData.singleTon.playerLevel ) )
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Upgrade_LevelMaxedOut"), "OK");
		}
		else
		{
			if ( ItemManager.singleTon.CheckItem("UPART_1", 1, true) )
			{
				itemUpgradeGroup.SetActive(true);
				itemUpgradeGroupAnim.Play();
			}
		}
	}

	/// <summary>
	/// Opens the part selection view unless the target has reached the player's level.
	/// </summary>
	public virtual void StartUpgradDisassemble()
	{
		if ( ( selectedUpgradeTarget != null ) && ( selectedUpgradeTarget.myLevel >= PlayerData.singleTon.playerLevel ) )
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Upgrade_LevelMaxedOut"), "OK");
		}
		else
		{
			StartCoroutine_Auto(RefleshEquipSelectInfo());
		}
	}

	/// <summary>
	/// Leaving the screens also stops any pending item-count polling.
	/// </summary>
	public virtual void BackFromStrengthen()
	{
		needCloseCamera = false;
		countAutoCheckType = -1;
		myRoot.SetActive(false);
	}

	public virtual void CloseUsingItemUI()
	{
		itemUpgradeGroup.SetActive(false);
	}

	/// <summary>
	/// Uses count UPART_1 items on the target and replays the tank refresh with animation when the
	/// reply is valid.
	/// </summary>
	public virtual IEnumerator ConfirmUsingItemUpgrade( int count )
	{
		var form = new WWWForm();
		form.AddField("des_id", selectedUpgradeTarget.webId);
		form.AddField("prop_id", "UPART_1");
		form.AddField("num", count);
		var resultHash = new NetDataHash();
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/upgrade/", form, resultHash, true));
		if ( resultHash.isValid )
		{
			try
			{
				selectedUpgradeTarget.IntiDataFromWeb(null, resultHash.hash[ "part" ] as Hashtable);
			}
			catch ( Exception )
			{
				Debug.Log("upgrade failed");
			}
			yield return StartCoroutine_Auto(RefleshUpgradeInfo(true));
			Debug.Log("open the door you motherfucker!");
			PlayerData.singleTon.CountBattleRank();
		}
	}

	/// <summary>
	/// Adds a part only while the parts already chosen provide less than equipMaxExp; the new part
	/// is not counted. Example: max 1000 with 900 chosen accepts a 500 part, and the next try at
	/// 1400 is refused.
	/// </summary>
	public virtual bool DisPart( EquipInstance equip )
	{
		j = 0;
		for ( i = 0; i < disassembleParts.Count; ++i )
		{
			j = (int)( j + disassembleParts[ i ].GetExpProvide() );
		}
		if ( j < equipMaxExp )
		{
			if ( !disassembleParts.Contains(equip) )
			{
				disassembleParts.Add(equip);
			}
			return true;
		}
		else
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Dou_StrengthenTank_NotAdd"), "OK");
			return false;
		}
	}

	public virtual void UnDisPart( EquipInstance equip )
	{
		// Removing a part that is not in the list does nothing.
		disassembleParts.Remove(equip);
	}

	/// <summary>
	/// Restores the choice saved when the selection view opened and redraws the tank screen.
	/// </summary>
	public virtual void CancelUpgradDisassemble()
	{
		disassembleParts.Clear();
		disassembleParts.AddRange(tempDisassembleParts);
		RefleshUpgradeInfo();
	}

	public virtual void BackFromUpgradeDissamblySelect()
	{
		RefleshUpgradeInfo();
	}

	/// <summary>
	/// A valuable part in the list asks for confirmation first; only the Yes reply reaches
	/// RealConfirmDis.
	/// </summary>
	public virtual void ConfirmDis()
	{
		if ( CheckEquipListValue(disassembleParts) )
		{
			PopupManager.SetCallBack(gameObject, "ConfirmDisListener");
			PopupManager.CallPopupTwoButtons(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(CSContainsValue), GlobalFormulaForEquipSystem.GetACutFormString(CSYes), GlobalFormulaForEquipSystem.GetACutFormString(CSNo));
		}
		else
		{
			StartCoroutine_Auto(RealConfirmDis());
		}
	}

	public virtual void ConfirmDisListener( string str )
	{
		// The listener receives the pressed button's text, so it compares against CSYes cut the
		// same way it was shown.
		if ( str == GlobalFormulaForEquipSystem.GetACutFormString(CSYes) )
		{
			StartCoroutine_Auto(RealConfirmDis());
		}
	}

	/// <summary>
	/// Charges the summed GetMoneyForExp of the chosen parts; when the charge fails, no request is
	/// sent.
	/// </summary>
	public virtual IEnumerator RealConfirmDis()
	{
		j = 0;
		k = 0;
		for ( i = 0; i < disassembleParts.Count; ++i )
		{
			j = (int)( j + disassembleParts[ i ].GetExpProvide() );
			k = (int)( k + disassembleParts[ i ].GetMoneyForExp() );
		}
		if ( PlayerData.singleTon.AddOrConsumeMoney(-k) )
		{
			var form = new WWWForm();
			form.AddField("des_id", selectedUpgradeTarget.webId);
			form.AddField("dis_part_list", RandomEquipManager.ExportEquipsToIndexString(disassembleParts));
			var resultHash = new NetDataHash();
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/upgrade/", form, resultHash, true));
			if ( resultHash.isValid )
			{
				// The consumed parts leave the player's list, and the selection is emptied before
				// the refresh, so the refreshed screen shows the layout for no selected parts.
				PlayerData.singleTon.RemoveEquipList(disassembleParts);
				disassembleParts.Clear();
				try
				{
					selectedUpgradeTarget.IntiDataFromWeb(null, resultHash.hash[ "part" ] as Hashtable);
				}
				catch ( Exception )
				{
					Debug.Log("upgrade failed");
				}
				yield return StartCoroutine_Auto(RefleshUpgradeInfo(true));
				PlayerData.singleTon.CountBattleRank();
			}
		}
	}

	/// <summary>
	/// Orders higher rows first. Example: a.y = 10 and b.y = -20 return -30, so a sorts before b.
	/// The result is truncated, so rows less than one unit apart compare equal.
	/// </summary>
	public virtual int SortByPosY( Transform a, Transform b )
	{
		return (int)( b.localPosition.y - a.localPosition.y );
	}

	/// <summary>
	/// Applies ForceCheck with rarityLevel to every row, top to bottom. When checking, it stops
	/// before the first row met after the chosen parts reach equipMaxExp.
	/// </summary>
	public virtual void ForceSelectUpgrade( int rarityLevel, bool isCheck )
	{
		StrengthenPartDisplayer specialUpgradeEquip;
		specialUpgradeEquip = null;
		bool canAdd;
		canAdd = true;
		List<Transform> partTFs;
		partTFs = new List<Transform>();
		foreach ( Transform tf in upgradeDisassembleRoot )
		{
			partTFs.Add(tf);
		}
		partTFs.Sort(SortByPosY);
		foreach ( Transform tf2 in partTFs )
		{
			specialUpgradeEquip = ( tf2.GetComponent(typeof(StrengthenPartDisplayer)) as StrengthenPartDisplayer );
			if ( specialUpgradeEquip )
			{
				if ( isCheck )
				{
					// Once canAdd turns false it stays false, so the popup shows only once per
					// call and later rows are skipped.
					if ( canAdd )
					{
						j = 0;
						for ( i = 0; i < disassembleParts.Count; ++i )
						{
							j = (int)( j + disassembleParts[ i ].GetExpProvide() );
						}
						canAdd = j < equipMaxExp;
						if ( !canAdd )
						{
							PopupManager.SetCallBack(null, string.Empty);
							PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Dou_StrengthenTank_NotAdd"), "OK");
						}
					}
				}
				if ( ( !isCheck ) || ( canAdd ) )
				{
					specialUpgradeEquip.ForceCheck(rarityLevel, isCheck);
				}
			}
		}
	}

	/// <summary>
	/// Trades the shard for equipment and shows only the first imported item; an empty import shows
	/// nothing.
	/// </summary>
	public virtual IEnumerator ShardExchange( string shardId )
	{
		var form = new WWWForm();
		form.AddField("chip_id", shardId);
		var resultHash = new NetDataHash();
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/synth_chip/", form, resultHash, true));
		if ( resultHash.isValid )
		{
			List<EquipInstance> newEqArray;
			newEqArray = RandomEquipManager.ImportEquips(resultHash.hash[ "parts" ] as Hashtable);
			if ( newEqArray.Count > 0 )
			{
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallEquipDisplayer(newEqArray[ 0 ], "OK");
			}
		}
	}

	/// <summary>
	/// True when any valid entry has rarity 4 or more or level 20 or more; invalid entries are
	/// skipped, and an empty list gives false.
	/// </summary>
	public virtual bool CheckEquipListValue( List<EquipInstance> equipList )
	{
		for ( i = 0; i < equipList.Count; ++i )
		{
			if ( equipList[ i ].isValid )
			{
				if ( ( equipList[ i ].myRarity >= 4 ) || ( equipList[ i ].myLevel >= 20 ) )
				{
					return true;
				}
			}
		}
		return false;
	}
}
