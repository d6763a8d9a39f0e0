/*
 * Drives the unit-editing screens: the unit select, assembly and change-part pages, a 3D preview
 * of the unit being edited, its stat labels and its colour panel. ToUnitEdit opens an edit
 * session, and ResetData rebuilds the preview, slot displays and labels from curUnitEditing after
 * each change. Part swaps change the local unit and PlayerData's inventory first, then send the
 * change to the server through NetDatatransformer. Colour choice is previewed through newColor and
 * is written to the unit only after the server accepts it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class UnityAssemblyManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach the latest instance without a reference.
    /// </summary>
    public static UnityAssemblyManager singleTon;
    public GameObject unitSelectRoot;
	public GameObject unitAssemblyRoot;
	public GameObject unitChangePartRoot;
	
	public bool unitEditing;
	
	public  UnitData			curUnitEditing;
	public  int 				curUnitIndex;
	
	public  Unit				displayUnit;
	public  Unit				unitBasePrefab;
	
	//for visual assembly page
	public  Transform			displayPosition;
	
	//for unit editing, the part type compatible to each unitpart index
	public  string[]			equipCompatibleTypeArray;
	/// <summary>
	/// Slot index of the part being replaced, or -1 when no swap is pending; ChangePart ignores
	/// calls while it is -1.
	/// </summary>
	public  int 				selectingPartIndex;
	
	//for selectable parts display - for change parts, all selectable parts have been choiced out
	public  List<EquipInstance> partSelectAbleList;
	public  Transform 			selectablePartRoot;
	public  UITable 				selectablePartRootTable;
	public  UIPanel				SelectablePartRootPanel;
	/// <summary>
	/// Start positions of the scroll panel and table, captured in Awake so each opening of the part
	/// list can scroll back to the top.
	/// </summary>
	public  Vector3				SelectablePartRootPanelPosition;
	public  Vector3				SelectablePartRootTablePosition;
	public  NewSelectablePartDisplayer 	selectablePartPrefab;
	
	//display limit count of units
	public  int				ipLeft;
	
	//for equiped parts display
	public  EquipingPartDisplayer[]		equipingPartDisplayers;
	
	public  UILabel[]	 		uitPropDisplayer;
	public  UILabel[]			uitEBuffDisplayer;
	public  UILabel			backButtonLabel;
	
	public  UnitTagDisplayer		myTagDisplayer;
	
	public  GameObject			asGroup;
	public  GameObject			colorGroup;
	public  GameObject			colorButton;
	public  GameObject			propGroup;
	public UIPanel				asPanel;
	
	public  ColorMask			newColor;
	
	public TurtPosReporter 		finishCheckTurt;
	
	/// <summary>
	/// Shared loop counter used by ResetLabels, PlayerWantToChangPart and OneClickEquip.
	/// </summary>
	private int i;
	private float foo;
	
	/// <summary>
	/// Each text holds language variants separated by {l}.
	/// </summary>
	public static string CSBackTitle="Please Note{l}请注意";
	public static string CSBackBody="This unit cannot fight, commander!{l}指挥官，此单位无法作战!";
	public static string CSBackYes="Abandon{l}放弃退出编辑";
	public static string CSBackNo="Back to edit{l}返回继续设计";
	public static string CSNoPart="No replaceable part available.{l}目前没有可替换或兼容该位置的部件。";
	public static string CSFinish="Finish{l}完 成";
	public static string CSCancel="Cancel{l}放 弃";
	
	
	public virtual void Awake(){
		singleTon=this;
		SelectablePartRootPanelPosition=SelectablePartRootPanel.transform.localPosition;
		SelectablePartRootTablePosition=selectablePartRootTable.transform.localPosition;
	}

	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		//when part assemble page (unit edit mode) is on.
		if(unitAssemblyRoot){
			// Updated only while unitAssemblyRoot is assigned; true while either the assembly page
			// or the change-part page is shown.
			unitEditing=(unitAssemblyRoot.activeSelf||unitChangePartRoot.activeSelf);
		}
	}
	
	//when player wnat to and a new unit editing
	public virtual IEnumerator ToUnitEdit(){
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		// ResetData runs before CreatUnitString, so the preview first takes the previous newColor
		// and is then recoloured with the unit's saved mask.
		singleTon.ResetData();
		singleTon.CreatUnitString();
		
		unitSelectRoot.SetActive(false);
		// A unit that cannot be used yet skips the assembly page and opens the part list for slot
		// 0, with no IP given back.
		if(curUnitEditing.CheckValidForUse())
			unitAssemblyRoot.SetActive(true);
		else{
			StartCoroutine(PlayerWantToChangPart(0, 0));//when a unit is refitting, automaticly turn on change part page first.
		}
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}

	public virtual void ResetData(){
		//create 3d image with all equiped parts
		int i;
		if(displayUnit)
			Destroy(displayUnit.gameObject);
		// Any earlier preview is destroyed first, so only one display unit exists under
		// displayPosition.
		displayUnit=Instantiate(unitBasePrefab) as Unit;
		myTagDisplayer.Display(curUnitEditing.GetTagTextures());
		
		if(displayUnit.AssamblySelfForDisplay(curUnitEditing,GlobalOption.playerFaction,true)){
			displayUnit.myTF.position=displayPosition.position;
			displayUnit.myTF.parent=displayPosition;
			displayUnit.myTF.localEulerAngles=Vector3.zero;
			// Width and depth shrink to a quarter times the chassis icon size rate, and height to
			// 1%; with rate 2 and scale 1 this gives 0.5, 0.01, 0.5.
			displayUnit.myTF.localScale=new Vector3(displayUnit.myTF.localScale.x*0.25f*displayUnit.chassicSpt.myIconSizeRate,displayUnit.myTF.localScale.y*0.01f,displayUnit.myTF.localScale.z*0.25f*displayUnit.chassicSpt.myIconSizeRate);
		}
		else
			Destroy(displayUnit.gameObject);
		
	
	//refresh equip slot display 
		for(i=0;i<equipingPartDisplayers.Length;i++){
			// Slots past the unit's part count are shown empty.
			if(curUnitEditing.myParts.Count<=i) equipingPartDisplayers[i].Inti(null);
			else equipingPartDisplayers[i].Inti(curUnitEditing.myParts[i]);
		}
		
		ResetLabels();
		
		//car unit color
		SetCurUnitColor();
		
		CheckFinishOrCancel();
	}

	public virtual void ResetLabels(){
		curUnitEditing.ReCountUnitRawData();
	//refresh text display for unit state
		uitPropDisplayer[0].text=curUnitEditing.GetAPorpStrForPopupDisplay("damage1");
		uitPropDisplayer[1].text=curUnitEditing.GetAPorpStrForPopupDisplay("HP");
		uitPropDisplayer[2].text=curUnitEditing.GetAPorpStrForPopupDisplay("Armor");
		uitPropDisplayer[3].text=curUnitEditing.GetAPorpStrForPopupDisplay("prc1");
		uitPropDisplayer[4].text=curUnitEditing.GetAPorpStrForPopupDisplay("Speed");
		uitPropDisplayer[5].text=curUnitEditing.GetAPorpStrForPopupDisplay("firerate1");
		uitPropDisplayer[6].text=curUnitEditing.GetAPorpStrForPopupDisplay("range1");
		uitPropDisplayer[7].text=curUnitEditing.GetAPorpStrForPopupDisplay("Dps");
		
		// Buff labels are cleared first, so buffs left over from a previous part do not stay on
		// screen when the new list is shorter.
		foreach(UILabel each in uitEBuffDisplayer){
			each.text=string.Empty;
		}
		
		List<string> bufflist=curUnitEditing.GetEBuffForDisplay(false);
		if(bufflist!=null){
			for(i=0;i<Mathf.Min(uitEBuffDisplayer.Length,bufflist.Count);i++){
				uitEBuffDisplayer[i].text=bufflist[i];
			}
		}
		
	}

	public virtual void CreatUnitString(){
		 newColor=curUnitEditing.GetColorMask();
		
		SetCurUnitColor();
	}

	public virtual IEnumerator PlayerWantToChangPart(int index, int returnIp){
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		selectingPartIndex=index;
		
		partSelectAbleList.Clear();
		// equipCompatibleTypeArray must have an entry for every slot index the UI can pass, since
		// it picks the part type to list.
		partSelectAbleList=PlayerData.singleTon.GetAllParts(false,equipCompatibleTypeArray[index]);
		//for change ip need to add back ip that may be consumed by custom in this time
		ipLeft=returnIp;
		ipLeft+=PlayerData.singleTon.GetCurIp();
		
		ipLeft-=PlayerData.singleTon.CountUnitsCost();
		
		NewSelectablePartDisplayer newSelectAblePartDisplayer=null;
		foreach(Transform child in selectablePartRoot){
			Destroy(child.gameObject);
		}
		// An empty list keeps the current page and shows a one-button notice; CSNoPart is passed
		// with the {l} marker and the language index to GetACutFormString.
		if(partSelectAbleList.Count!=0)
			unitChangePartRoot.SetActive(true);
		else{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,GlobalFormulaForEquipSystem.GetACutFormString(CSNoPart,"{l}",GlobalOption.langIndex),"OK");
		}
		// Waits one frame between showing the change-part page and hiding the assembly page.
		yield return null;
			
		if(partSelectAbleList.Count!=0)
			unitAssemblyRoot.SetActive(false);
		else if(index==0&&!unitAssemblyRoot.activeSelf){
			unitSelectRoot.SetActive(true);
		}
		
		for(i=0;i<partSelectAbleList.Count;i++){
			newSelectAblePartDisplayer=Instantiate(selectablePartPrefab) as NewSelectablePartDisplayer;
			newSelectAblePartDisplayer.myTF.parent=selectablePartRoot;
			newSelectAblePartDisplayer.Inti(partSelectAbleList[i]);
			newSelectAblePartDisplayer.gameObject.SetActive(true);
		}
		
		
		SelectablePartRootPanel.transform.localPosition=SelectablePartRootPanelPosition;
		SelectablePartRootPanel.clipRange=new Vector4(SelectablePartRootPanel.clipRange.x,0,SelectablePartRootPanel.clipRange.z,SelectablePartRootPanel.clipRange.w);
	//reposition scroll items
		SelectablePartRootPanel.clipRange=new Vector4(0,SelectablePartRootPanel.clipRange.y,SelectablePartRootPanel.clipRange.z,SelectablePartRootPanel.clipRange.w);
		
		
		selectablePartRootTable.Reposition();
		
		
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	//when a an equip is change, it will be applyed to the server.
	public virtual IEnumerator ApplyEquip(int index){
		WWWForm form=new WWWForm();
		NetDataHash resultHash=new NetDataHash();
		// Slot 0 sends the whole part list and the colour to the assemble endpoint. Any other slot
		// sends only that slot's part web id. The reply is not checked.
		if(index==0){
		//apply ABCD group;
			
			form.AddField("tank_id",curUnitIndex);
			form.AddField("pkg_id",curUnitEditing.ExportPartIndexList());
			form.AddField("coat_id",newColor.key);
			
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/assemble/",form,resultHash,true));
		}
		else{
			form.AddField("tank_id",curUnitIndex);
			form.AddField("tpkg_id",curUnitEditing.myParts[index].webId);
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/teqp/setup/",form,resultHash,true));
		}
		
		
	}

	public virtual IEnumerator ChangePart(EquipInstance partToChange){
		if(selectingPartIndex==-1) yield break;
		
			List<EquipInstance> changeBackEquips=new List<EquipInstance>();
		// The unit returns the parts it displaced, which go back into the inventory, while the
		// chosen part leaves it.
		changeBackEquips=curUnitEditing.ChangePart(selectingPartIndex,partToChange);
		PlayerData.singleTon.RemoveAEquip(partToChange);
		PlayerData.singleTon.AddEquipList(changeBackEquips);
		
		
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		unitChangePartRoot.SetActive(false);
		unitAssemblyRoot.SetActive(true);
		
		ResetData();
		
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
		CheckFinishOrCancel();
		// The slot index is passed by value and the upload is not waited on, so resetting
		// selectingPartIndex right after does not affect it.
		StartCoroutine(ApplyEquip(selectingPartIndex));
		
		selectingPartIndex=-1;
	}

	public virtual IEnumerator UnEquipPart(int index){
		
		
			List<EquipInstance> changeBackEquips=new List<EquipInstance>();
		// A null part empties the slot, and whatever came off goes back to the inventory.
		changeBackEquips=curUnitEditing.ChangePart(index,null);
			PlayerData.singleTon.AddEquipList(changeBackEquips);
			selectingPartIndex=-1;
		foreach(Transform child in selectablePartRoot){
			Destroy(child.gameObject);
		}
		
		ResetData();
		
		if(asPanel) asPanel.alpha=Random.Range(0.999f,1.0000f);
		
		
		//gonna send the change to the server
		
		
		WWWForm form=new WWWForm();
		NetDataHash resultHash=new NetDataHash();
		// The server is told only when a slot above 0 actually lost a part. Emptying slot 0
		// changes only local data.
		if(index>0&&changeBackEquips.Count>0){
			form.AddField("tank_id",curUnitIndex);
			form.AddField("tpkg_id",changeBackEquips[0].webId);
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/teqp/unsetup/",form,resultHash,true));
		}
		CheckFinishOrCancel();
			
	}

	
	public virtual IEnumerator PlayerWantToBack(){
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		unitSelectRoot.SetActive(true);
		unitAssemblyRoot.SetActive(false);
		UnitSelectManager.singleTon.Inti();
		
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}

	public virtual IEnumerator PlayerWantToBackFromPartSelect(){
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		unitChangePartRoot.SetActive(false);
		if(curUnitEditing.CheckValidForUse())
			unitAssemblyRoot.SetActive(true);
		else
			unitSelectRoot.SetActive(true);
		
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}

	public virtual void CheckFinishOrCancel(){
		if(curUnitEditing.CheckValidForUse()){
			
			// Only ever enables the finish check and never disables it.
			if(finishCheckTurt) finishCheckTurt.enabled=true;
		}
		
	}

	public virtual void ToColor(){
		StartCoroutine(AsColorSwap(true));
	}

	public virtual void SelectColor(ColorMask color){
		newColor=color;
		SetCurUnitColor();
	}

	public virtual void DropColor(){
		// Reverts the preview to the colour saved on the unit before closing the colour panel.
		newColor=curUnitEditing.GetColorMask();
		SetCurUnitColor();
		StartCoroutine(AsColorSwap(false));
	}

	public virtual IEnumerator ApplyColor(){
		// Money is charged locally, as a negative amount, before the request. The colour is stored
		// on the unit and the panel closes only if the server reply is valid.
		if(PlayerData.singleTon.CheckVIP(newColor.vipNeed)&&PlayerData.singleTon.AddOrConsumeMoney(-newColor.cost)){
			WWWForm form=new WWWForm();
			NetDataHash resultHash=new NetDataHash();
			form.AddField("tank_id",curUnitIndex);
			form.AddField("coat_id",newColor.key);
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/set_coat/",form,resultHash,true));
			
			if(resultHash.isValid){
				curUnitEditing.SetColorMask(newColor);
				StartCoroutine(AsColorSwap(false));
			}
			
		}
	}

	public virtual void SetCurUnitColor(){
		
		// With no colour chosen the preview keeps its current colours.
		if(newColor!=null)
			displayUnit.ApplyColor(newColor.color);
		
	}

	public virtual IEnumerator AsColorSwap(bool bol){
		// Input is blocked for the full second the swap takes, both waits included, so the panels
		// cannot be toggled mid-slide.
		UICamera.noFuckingControl=true;
		if(bol){
			// Showing colours slides the stat group left by 500, brings the colour group to 0 and
			// pushes the assembly group right by 500, then hides the assembly group once the 0.5 s
			// tween ends.
			iTween.MoveTo(propGroup,iTween.Hash("x",-500,"islocal",true,"time",0.5f));
			colorGroup.SetActive(true);
			iTween.MoveTo(colorGroup,iTween.Hash("x", 0,"islocal",true,"time",0.5F));
			
			iTween.MoveTo(asGroup,iTween.Hash("x", 500,"islocal",true,"time",0.5F));
			
			yield return new WaitForSeconds(0.5f);
			asGroup.SetActive(false);
		}
		else{
			iTween.MoveTo(propGroup,iTween.Hash("x",0,"islocal",true,"time",0.5f));
			asGroup.SetActive(true);
			iTween.MoveTo(colorGroup,iTween.Hash("x", 500,"islocal",true,"time",0.5F));
			iTween.MoveTo(asGroup,iTween.Hash("x", 0,"islocal",true,"time",0.5F));
			
			yield return new WaitForSeconds(0.5f);
			colorGroup.SetActive(false);
		}
		
		yield return new WaitForSeconds(0.5f);
		UICamera.noFuckingControl=false;
	}

	public virtual IEnumerator OneClickEquip(){
		WWWForm form =new WWWForm();
		NetDataHash resultHash=new NetDataHash();
		
		form.AddField("tank_id",curUnitIndex);
		
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/teqp/onekey_setup/",form,resultHash,true));
		if(resultHash.isValid){
			// The reply maps slot numbers "1" to "5" to equip ids; slot 0 is never touched. Each
			// slot found receives that equip, and its displaced parts return to the inventory.
			for(i=1;i<=5;i++)
			if(resultHash.hash.ContainsKey(string.Empty+i)){
				EquipInstance eq=PlayerData.singleTon.GetAEquip(resultHash.hash[string.Empty+i] as string);
				List<EquipInstance> changeBackEquips=curUnitEditing.ChangePart(i,eq);
				PlayerData.singleTon.RemoveAEquip(eq);
				PlayerData.singleTon.AddEquipList(changeBackEquips);
			}
			// The preview and labels are rebuilt only after a valid reply.
			ResetData();
		}
	}

	public virtual void Main ()
	{
	}
}
