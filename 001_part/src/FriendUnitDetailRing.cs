/*
 * Shows another player's army of up to twelve units in formation slots and lets the viewer inspect
 * any of them. FriendUnitsDisplayer.SetDisplay wraps Inti in the loading animation. Inti fetches
 * the friend's equipment from the server when it is not already loaded, builds display units,
 * attaches power bars and fills the name and score text. Clicking a slot reaches ClickUnit, which
 * opens a detail ring of part icons and stat labels on a sub camera; a second click on the same
 * slot opens the equipment popup. GachaItem and PlayerShopItem read gacha costs and shop entries
 * from server hashtables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

[Serializable]
public class FriendUnitDetailRing : MonoBehaviour
{
	/// <summary>
	/// Pose sets chosen by posType in Inti; each set and myNullIcons need at least five entries,
	/// since slots 0 to 4 are indexed.
	/// </summary>
	public Transform[] posType1Poses;
	public Transform[] posType2Poses;
	public Transform[] posType3Poses;
	public Transform[] myIcons;
	public Transform[] myNullIcons;
	/// <summary>
	/// Icons created by the last Inti call; the next call destroys them before building new ones.
	/// </summary>
	public GenricIcon[] myGenIcon = new GenricIcon[5];
	int i;
	public virtual void Start()
	{
	}
	
	/// <summary>
	/// Moves the ring to pos in x and y only, keeping its own z, then rebuilds the five part slots
	/// from the pose set for posType.
	/// </summary>
	public virtual void Inti( Transform pos, UnitData unit , int posType){
		float x = pos.position.x;	Vector3 myPos = transform.position;	myPos.x = x;	transform.position = myPos;
		float y = pos.position.y;	myPos = transform.position;	myPos.y = y;	transform.position = myPos;
		Transform[] poses = null;
		if(posType == 0) poses = posType1Poses;
		else if(posType == 1) poses = posType2Poses;
		else if(posType == 2) poses = posType3Poses;
		for( i = 0; i<5; i++)
			if(myGenIcon[i])Destroy(myGenIcon[i].gameObject);
		
		for( i = 0; i<5; i++){
			// Slot i shows part i+1, so parts 1 to 5 appear here and part 0 is left to the equip
			// popup in ClickUnit. The count test needs i+3 parts: slot 0 shows part 1 only when
			// there are at least 3 parts.
			if(unit.myParts.Count > (i+2) && unit.myParts[i+1]!= null && unit.myParts[i+1].isValid){
				
				GenricIcon iconScript = GenricIcon.IntiAnIcon( poses[i] );
				myGenIcon[i] = iconScript;
				iconScript.Inti( unit.myParts[i+1] ,false);
				myNullIcons[i].gameObject.SetActive(false);
				
			}
			else{
				// A slot with no valid part shows a placeholder moved onto that slot's pose.
				myNullIcons[i].gameObject.SetActive(true);
				myNullIcons[i].position = poses[i].position;
			}
		}
		
	}
}

//---------------------------------------------------------------------unit pos box

[Serializable]
public class FriendUnitPos : MonoBehaviour
{
	public int myPosIndex;
	public UnitData myUnit ;
	public virtual void Start()
	{
	}
	
	/// <summary>
	/// Empty or invalid slots ignore clicks; Inti clears myUnit on every slot before refilling.
	/// </summary>
	public virtual void OnClick(){
		if(myUnit != null && myUnit.isValid)
			FriendUnitsDisplayer.singleTon.ClickUnit(myPosIndex ,myUnit);
	}
}

[Serializable]
public class FriendUnitsDisplayer : MonoBehaviour
{
	/// <summary>
	/// Start keeps the first instance across scene loads and destroys any later duplicate.
	/// </summary>
	public static FriendUnitsDisplayer singleTon;
	public FriendData curData;
	
	public GameObject container;
	
	public List<Unit> unitList = new List<Unit>();
	public Transform[] unitPos;
	public BattlePowerMetor[] unitPowerBar;
	public FriendUnitPos[] unitPoses;
	public Unit unitBasePrefab;
	public bool haveStaticUI;
	public TextMesh nameDisplayer;
	public GameObject actionButton;
	public UILabel actionButtonLabel;
	/// <summary>
	/// Each text holds language variants joined by {l}; the name line in Inti passes that separator
	/// and GlobalOption.langIndex to GetACutFormString.
	/// </summary>
	public static string CSArmy 			= "'s army{l} 的军队";
	public static string CSBattleScore  = "Battle Score  {l}战斗力  ";
	public static string CSAddFriend   = "Invite as Allie{l}申请好友";
	public static string CSFight 		= "Military Exercise{l}切磋";
	
	/// <summary>
	/// -1 means no detail is open; ClickUnit compares against it to tell a first click on a slot
	/// from a repeat click.
	/// </summary>
	int curUnitIndex = -1;
	int i;
	public void Start () {
		if(!singleTon){
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		}
		else if( singleTon != this)
			Destroy(gameObject);
	}
	
	public virtual IEnumerator Inti(FriendData data)
	{
		curData = data;
		actionButton.SetActive(false);
		nameDisplayer.text = string.Empty;
		if(unitList.Count > 0){
			for( i = 0; i < unitList.Count; i++)
				if(unitList[i])Destroy(unitList[i].gameObject);
		}
		unitList.Clear();
		for( i = 0; i < unitPowerBar.Length; i++)
			unitPowerBar[i].gameObject.SetActive(false);
		
		// The server is asked only when unitData is null; if the reply is invalid nothing is
		// stored and the display goes on with the data already present.
		if(data.unitData == null){
			WWWForm form = new WWWForm();
			form.AddField( "fid" ,data.userID );
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine( NetDatatransformer.singleTon.SendData("friend/equip/",form ,resultHash ,true));
			if( resultHash.isValid ){
				// TryParse writes 0 into bp when all_power is missing or not a number.
				int.TryParse( resultHash.hash["all_power"] as string ,out data.bp );
				data.SetBattleData(resultHash.hash["tanks"] as Hashtable , resultHash.hash["formation"] as string , resultHash.hash);
			}
		}
		
		nameDisplayer.text = data.nickName + GlobalFormulaForEquipSystem.GetACutFormString (CSArmy, "{l}" , GlobalOption.langIndex)+ "\n";
		nameDisplayer.text += GlobalFormulaForEquipSystem.GetACutFormString (CSBattleScore) + data.bp;
		
		UnitData[] myUnits = PlayerData.ImportUnits( data.unitData, null, 12 ).ToArray();
		// Maps unit i to slot unitPosArray[i]. Entries the formation string does not cover stay 0,
		// so those units go to slot 0.
		int[] unitPosArray = new int[12];
		ImportUnitPos(unitPosArray,data.battleFormation );
		for( i = 0; i < unitPoses.Length; i++)
			unitPoses[i].myUnit = null;
		
		for ( i = 0; i < myUnits.Length; i++){
			if (myUnits[i].isValid ) {
				Unit newUnit = (Unit)Instantiate(unitBasePrefab);
				// Only a unit whose assembly succeeds is listed, placed, linked to its slot's
				// click handler and given a power bar.
				if(newUnit.AssamblySelfForDisplay ( myUnits[i],data.faction,true)){
					unitList.Add (newUnit);
					newUnit.myTF.position = unitPos[unitPosArray[i]].position;
					newUnit.myTF.parent = unitPos[unitPosArray[i]];
					unitPoses[unitPosArray[i]].myUnit = myUnits[i];
					newUnit.myTF.localEulerAngles = Vector3.zero;
					// The scale-down is applied after parenting to the slot, so it multiplies the
					// prefab's own local scale.
					newUnit.myTF.localScale *= 0.075f;
					
					//---------------------------------------------------------------------unitPowerBar
					unitPowerBar[unitPosArray[i]].gameObject.SetActive(true);
					unitPowerBar[unitPosArray[i]].Inti(myUnits[i],null);
				}
			}
		}
		// Your own profile gets no button. Otherwise the label follows the same test
		// ActionButtonClick uses: exercise in the FriendsManager scene or for an ally, invite
		// elsewhere.
		if(data.userID == PlayerData.singleTon.playerId)
			actionButton.SetActive(false);
		else{
			actionButton.SetActive(true);
			if( Application.loadedLevelName == "FriendsManager" || curData.isAllie)
				actionButtonLabel.text =GlobalFormulaForEquipSystem.GetACutFormString ( CSFight);
			else
				actionButtonLabel.text = GlobalFormulaForEquipSystem.GetACutFormString ( CSAddFriend);
		}
	}
	
	public virtual IEnumerator SetDisplay( bool display , FriendData fd)
	{
		yield return StartCoroutine( ApplicationLoader.singleTon.BeginLoadingAnim() );
		container.SetActive(display);
		if(display){
			yield return StartCoroutine( Inti(fd) );
			// Remembers whether the static UI was showing so the hide branch restores it only in
			// that case.
			haveStaticUI = StaticUIManager.singleTon.uiDisplaying;
			if(haveStaticUI)
				StartCoroutine( StaticUIManager.singleTon.StaticUiDisplay(false) );
		}
		else{
			if(haveStaticUI)
				StartCoroutine( StaticUIManager.singleTon.StaticUiDisplay(true) );
			if(unitList.Count > 0){
				for( i = 0; i < unitList.Count; i++)
					if(unitList[i])Destroy(unitList[i].gameObject);
			}
			unitList.Clear();
		}
		// Runs after units are created or destroyed, while the loading animation still covers the
		// screen.
		System.GC.Collect();
		StartCoroutine( ApplicationLoader.singleTon.FinishLoadingAnim());
	}

	public virtual void ImportUnitPos( int[] posArray , string data ){
		// Splits on {n}, ignoring case. "3{n}x{n}7" gives 3, 0, 7, because TryParse writes 0 for
		// text that is not a number. Extra entries beyond the array length are dropped.
		string[] list = Regex.Split(data, @"\{n\}", RegexOptions.IgnoreCase);
		for( i = 0; i < Mathf.Min(list.Length,posArray.Length); i ++)
			int.TryParse(list[i] , out posArray[i]);
	}

	public virtual IEnumerator ActionButtonClick(){
		if( Application.loadedLevelName == "FriendsManager" || curData.isAllie){
			// Sets up a practice battle against this friend, closes the panel and loads MainGame;
			// pacticeReturn stores the current scene name.
			GlobalOption.gameMode = 98;	
			GlobalOption.pacticeReturn = Application.loadedLevelName;
			GlobalOption.selectedFriend = curData;
			StartCoroutine( SetDisplay( false  , null) );
			StartCoroutine( ApplicationLoader.singleTon.LoadLevel("MainGame") );
		}
		else
		{
			yield return StartCoroutine ( FriendManager.singleTon.SendInvite (curData)  );
			// After the invite is sent the button is hidden so it cannot be sent again.
			actionButton.SetActive(false);
		}
		
	}
	
	public virtual  void ClickUnit( int index ,  UnitData unit)
	{
		int posType = 0;
		
		// Slots 0 to 5 form one row and 6 to 11 another, as the panel placement below also splits
		// at 6. The row-end slots 0, 6, 5 and 11 use their own pose sets.
		if(index == 0 || index == 6)posType = 1;
		else if (index == 5 || index == 11) posType = 2;
		
		// A new slot opens the ring and moves that slot onto the sub camera's layer. Stat labels
		// below refresh on every click.
		if(index !=  curUnitIndex){
			curUnitIndex = index;
			subCamera.SetActive(true);
			detailRing.Inti( unitPoses[index].transform , unit , posType);
			NGUITools.SetLayer(unitPoses[index].gameObject,subCamera.layer);
		}
		else{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallEquipDisplayer( unit.myParts[0], "OK");
		}
		
		
		uitPropDisplayer[0].text = unit.GetAPorpStrForPopupDisplay("damage1");
		uitPropDisplayer[1].text = unit.GetAPorpStrForPopupDisplay("HP");
		uitPropDisplayer[2].text = unit.GetAPorpStrForPopupDisplay("Armor");
		uitPropDisplayer[3].text = unit.GetAPorpStrForPopupDisplay("prc1");
		uitPropDisplayer[4].text = unit.GetAPorpStrForPopupDisplay("Speed");
		uitPropDisplayer[5].text = unit.GetAPorpStrForPopupDisplay("firerate1");
		uitPropDisplayer[6].text = unit.GetAPorpStrForPopupDisplay("range1");
		uitPropDisplayer[7].text = unit.GetAPorpStrForPopupDisplay("Dps");
		// Every buff label is cleared first so lines from a previous unit do not remain. The fill
		// then stops at whichever is shorter, labels or descriptions.
		for(i = 0; i < uitEBuffDisplayer.Length; i++)
			uitEBuffDisplayer[i].text = string.Empty;
		List<string> descripts = unit.GetEBuffForDisplay(false);
		if(descripts != null){
			for(i = 0; i < Mathf.Min(uitEBuffDisplayer.Length , descripts.Count); i++){
				uitEBuffDisplayer[i].text = descripts[i];
			}
		}
		// First-row slots put both panels at local y 0; second-row slots put them at 400.
		if(index < 6){
			int posY = 0;
			Vector3 gpPos = PropGpTf.localPosition;	gpPos.y = posY;	PropGpTf.localPosition = gpPos;
			posY = 0;
			gpPos = EBuffGpTf.localPosition;	gpPos.y = posY;	EBuffGpTf.localPosition = gpPos;
		}
		else{
			int posY = 400;
			Vector3 gpPos = PropGpTf.localPosition;	gpPos.y = posY;	PropGpTf.localPosition = gpPos;
			posY = 400;
			gpPos = EBuffGpTf.localPosition;	gpPos.y = posY;	EBuffGpTf.localPosition = gpPos;
		}
	}
	

	
	public GameObject subCamera;
	public FriendUnitDetailRing detailRing;
	public UILabel[] uitPropDisplayer;
	public UILabel[] uitEBuffDisplayer;
	public Transform PropGpTf, EBuffGpTf;
	public virtual void CloseDetail(){
		// Expects an open detail, because curUnitIndex must hold a slot index set by ClickUnit.
		NGUITools.SetLayer(unitPoses[curUnitIndex].gameObject,gameObject.layer);
		curUnitIndex = -1;
		subCamera.SetActive(false);
	}
}

[Serializable]
public class FriendUnitsDisplayerClose : MonoBehaviour
{
	public virtual  void OnClick(){
			StartCoroutine( FriendUnitsDisplayer.singleTon.SetDisplay(false,null) );
	}
}

[Serializable]
public class GachaItem 
{
	public string myID;
	public int moneyCost;
	public int gemCost;
	[NonSerialized] public static int i;
	/// <summary>
	/// cost is a two-element array of currency and amount. ["gem","50"] sets gemCost to 50; any
	/// other currency name fills moneyCost.
	/// </summary>
	public virtual void Inti ( Hashtable hash)
	{
		if(hash.ContainsKey("draw_id"))
			myID = hash["draw_id"] as string;
		UnityScript.Lang.Array cost = hash["cost"] as UnityScript.Lang.Array;
		if(cost[0] as string =="gem")
			int.TryParse(cost[1] as string , out gemCost);
		else
			int.TryParse(cost[1] as string , out moneyCost);
	}
}


[Serializable]
public class PlayerShopItem 
{
	public string id;
	public GachaItem myItem;
	public Texture myPic;
	public bool	isValid;
	[NonSerialized] public static int i;
	public virtual void Inti (string key , Hashtable hash)
	{
		isValid = false;
		try{
			id = key;
			// The next draw id is the key plus step+1: key "box" with step "2" looks for "box_3".
			string myId = id+"_"+(int.Parse(hash["step"] as string)+1) ;
			for( i = 0; i< GachaManager.singleTon.myItems.Count; i++)
			if(GachaManager.singleTon.myItems[i].myID ==myId ){
				myItem = GachaManager.singleTon.myItems[i];
				break;
			}
			if(myItem == null)return;
			// The picture must be a file larger than 1024 bytes, or the item stays invalid.
			if(GetSetFiles.GetFileSize (myItem.myID+".png") > 1024 ) 
				myPic = GetSetFiles.GetImage ( myItem.myID+".png");
			else
				return;
			myPic.mipMapBias = -1;
			myPic.anisoLevel = 9;
			// isValid turns true only when every step succeeds. Any exception, such as a missing
			// or non-numeric step, leaves it false.
			isValid = true;
		}catch(Exception ){}
	}
}
