/*
 * Drives the unit selection screen. Inti rebuilds a display model, a close button, a power meter
 * and a button for each player unit slot, using PlayerData.singleTon.playerUnits as the source.
 * Selecting a slot hands that unit to UnityAssemblyManager for editing. Dismounting asks the
 * server first, then returns the unit's equipment and rebuilds the display. Drag moves record a
 * from-index and a to-index, and DealMove swaps the two units.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class UnitSelectManager : MonoBehaviour {
	public static UnitSelectManager singleTon;
	/// <summary>
	/// Filled by IntiPosUnlockLevel, one entry per comma-separated value.
	/// </summary>
	public static int[] posUnlockLevel;

	/// <summary>
	/// Holds two language variants around a "{l}" marker; PlayerDisUnit passes the marker and
	/// GlobalOption.langIndex to GetACutFormString.
	/// </summary>
	public static string CSLeastOneUnit="Commander, you must have one unit at least.{l}指挥官,您至少需要有一个作战单位参战。";
	
	public GameObject unitSelectRoot;
	public GameObject unitAssemblyRoot;
	public Unit[] displayUnit;
	public Unit unitBasePrefab;
	public Transform[] displayPosition;
	public GameObject[] closeButton;
	public BattlePowerMetor[] battlePowerMetors;

	public Camera cam;
	public float pixelSize;

	public void Awake(){
		// Set in Awake so other scripts can reach this instance before any Start runs.
		singleTon=this;
	}
	
	// Use this for initialization
	public IEnumerator  Start () {
		Inti();
		
		yield return null;
		
		Vector3 pos0=cam.ScreenToWorldPoint(new Vector3(0,0,0));
		Vector3 pos1=cam.ScreenToWorldPoint(new Vector3(0,1,0));
		pixelSize=(pos1-pos0).magnitude;
	}
	
	// Update is called once per frame
	public void Update () {
	
	}

	/// <summary>
	/// The value -1 means no slot is chosen; DealMove acts only when both indices are set and
	/// differ.
	/// </summary>
	public int movingFromIndex;
	public int movingToIndex;
	
	/// <summary>
	/// For example, "1,3,5" gives [1,3,5]; any entry that fails to parse becomes 0, because
	/// TryParse writes 0 on failure.
	/// </summary>
	public static void IntiPosUnlockLevel(string str){
		string[] pulStr=System.Text.RegularExpressions.Regex.Split(str, ",", System.Text.RegularExpressions.RegexOptions.IgnoreCase); 
		posUnlockLevel=new int[pulStr.Length];
		for(i=0; i<posUnlockLevel.Length; i++)
			int.TryParse(pulStr[i], out posUnlockLevel[i]);
	}
	
	/// <summary>
	/// Handles only slots that have both a display position and a unit. Each old model is destroyed
	/// first, so repeated calls do not stack models.
	/// </summary>
	public void Inti(){
		float tmpSize;
		for(int i=0; i< Mathf.Min(displayUnit.Length, PlayerData.singleTon.playerUnits.Count); i++){
			
			if(displayUnit[i])
				Object.Destroy(displayUnit[i].gameObject); 
			
			if( PlayerData.singleTon.playerUnits[i].isValid ){
				
				
				displayUnit[i]=(Unit)Instantiate(unitBasePrefab);
				if(displayUnit[i].AssamblySelfForDisplay(PlayerData.singleTon.playerUnits[i], GlobalOption.playerFaction, true)){
					displayUnit[i].myTF.position=displayPosition[i].position;
					displayUnit[i].myTF.parent=displayPosition[i];
					displayUnit[i].myTF.localEulerAngles=Vector3.zero;
				
				// Shrinks x and z by 0.15 times the chassis icon rate and flattens y to 1%; with a
				// rate of 2, x is multiplied by 0.3.
				tmpSize=0.15f;
				displayUnit[i].myTF.localScale=new Vector3(displayUnit[i].myTF.localScale.x*(tmpSize*displayUnit[i].chassicSpt.myIconSizeRate),
				                                           displayUnit[i].myTF.localScale.y*0.01f,
				                                           displayUnit[i].myTF.localScale.z*(tmpSize*displayUnit[i].chassicSpt.myIconSizeRate));
				
				}
			}
			closeButton[i].SetActive( PlayerData.singleTon.playerUnits[i].isValid );
			
			battlePowerMetors[i].gameObject.SetActive(PlayerData.singleTon.playerUnits[i].isValid);
			// The meter gets its unit even when it is hidden.
			battlePowerMetors[i].Inti(PlayerData.singleTon.playerUnits[i], null);
		}
	
		for(int i=0; i< Mathf.Min(buttons.Length, PlayerData.singleTon.playerUnits.Count); i++){
			buttons[i].Inti(PlayerData.singleTon.playerUnits[i]);
		}
	}
	
	public void PlayerSelectUnit(int index){
		
		UnityAssemblyManager.singleTon.curUnitEditing=PlayerData.singleTon.playerUnits[index];
		UnityAssemblyManager.singleTon.curUnitIndex=index;
		StartCoroutine(UnityAssemblyManager.singleTon.ToUnitEdit());
	}
	/// <summary>
	/// Counts valid units over the same slot range as Inti, so the last valid unit can never be
	/// dismounted.
	/// </summary>
	public IEnumerator PlayerDisUnit(int index){
		int totalValidUnit=0;
		for(i=0; i< Mathf.Min(displayUnit.Length, PlayerData.singleTon.playerUnits.Count); i++)
			if(PlayerData.singleTon.playerUnits[i].isValid)
				totalValidUnit++;
			
		if(totalValidUnit>1){
			WWWForm form=new WWWForm();
			form.AddField("tank_id", index);
			NetDataHash resultHash=new NetDataHash();
			// Waits for the server reply; local state changes only if resultHash is valid.
			yield return StartCoroutine( NetDatatransformer.singleTon.SendData("equip/dismount/", form, resultHash, true) );
			if(resultHash.isValid){
				List<EquipInstance> changeBackEquips=new List<EquipInstance>();
				// ChangePart(0, null) returns the removed equipment, which goes back to the
				// player's inventory.
				changeBackEquips=PlayerData.singleTon.playerUnits[index].ChangePart(0, null);
				PlayerData.singleTon.AddEquipList(changeBackEquips);
				PlayerData.singleTon.playerUnits[index].isValid=false;
				PlayerData.singleTon.playerUnits[index].SetColorMask(PlayerData.singleTon.ColorDic["c1"] );
				PlayerData.singleTon.SaveAll();
				Inti();
			}
			else
				print(resultHash.error);
		}
		else{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,
			                                GlobalFormulaForEquipSystem.GetACutFormString(CSLeastOneUnit, "{l}", GlobalOption.langIndex), 
			                                "OK");
			
		}
	}

	
	public void SetMovingFromIndex(int index){
		movingFromIndex=index;
	}
	public void SetMovingToIndex(int index){
		movingToIndex=index;
	}
	/// <summary>
	/// Waits one frame, so both setters called in that frame have run before the indices are read.
	/// </summary>
	public IEnumerator DealMove(){
		
		
		yield return null;
		
		if(movingToIndex!=movingFromIndex && movingFromIndex!=-1 && movingToIndex!=-1){
			
			UnitData newUnitData=null;
			newUnitData=PlayerData.singleTon.playerUnits[movingFromIndex];
			PlayerData.singleTon.playerUnits[movingFromIndex]=PlayerData.singleTon.playerUnits[movingToIndex];
			PlayerData.singleTon.playerUnits[movingToIndex]=newUnitData;
			// Re-exports the unit string so the swapped order is kept.
			PlayerData.singleTon.playerUnitStr=PlayerData.ExportUnits(PlayerData.singleTon.playerUnits);
			movingFromIndex=-1;
			movingToIndex=-1;
			Inti();
		}
	}
	
	/// <summary>
	/// A shared loop counter, used by IntiPosUnlockLevel and PlayerDisUnit.
	/// </summary>
	public static int i;
	public UnitSelectButton[] buttons;
	
	public void Main () {
	
	}
}
