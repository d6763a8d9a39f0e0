/*
 * Keeps the player's equipment as one list that merges parts mounted on units with loose backpack
 * parts, each flagged by isEquiping. Start loads both saved strings from PlayerPrefSec, and
 * StrToEquipList rebuilds playerUnits and the list from them. OnDestroy writes the data back,
 * saving units through ExportUnitData and only the unmounted parts to the backpack string. An
 * on-screen button adds random equipment to the backpack in between.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class EquipDataForWeaponUpgradeManager{
	public EquipInstance basicData;
	public bool isEquiping;
}

[Serializable]
public class WeaponUpgradeManager : MonoBehaviour {

	public string playerEquipStr ;
	public string playerBackpackStr;
	
	public UnitData[] playerUnits;
	public List<EquipDataForWeaponUpgradeManager> playerEquipDataList = new List<EquipDataForWeaponUpgradeManager>();
	
	public virtual void Awake(){
	}
	
	// Use this for initialization
	public virtual void Start () {
		playerEquipStr = PlayerPrefSec.GetString("playerEquipStr");
		playerBackpackStr = PlayerPrefSec.GetString("playerBackpackStr");
		print("测试");
		// This literal is used only when nothing was loaded from prefs, so a first startup builds
		// two units from this string.
		if (string.IsNullOrEmpty(playerEquipStr))
		playerEquipStr = "抗抗{part}Chassic_T5{n}Chassic_Good{n}0{part}Turret_TB_Cannon_T1{n}Turret_Good{n}0{part}Turret_TB_Cannon_T1{n}Turret_Good{n}0{part}Turret_TB_Cannon_T1{n}Turret_Good{n}0{part}Turret_TB_Cannon_T1{n}Turret_Good{n}0{part}Turret_TB_Cannon_T1{n}Turret_Good{n}0{unit}抗抗{part}Chassic_T5{n}Chassic_Good{n}0{part}Turret_TB_Cannon_T1{n}Turret_Good{n}0{part}Turret_TB_Cannon_T1{n}Turret_Good{n}0{part}Turret_TB_Cannon_T1{n}Turret_Good{n}0{part}Turret_TB_Cannon_T1{n}Turret_Good{n}0{part}Turret_TB_Cannon_T1{n}Turret_Good{n}0";
		StrToEquipList(playerEquipStr, playerBackpackStr);
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}

	public virtual void OnDestroy(){
		// Nothing is saved unless GameStart.totalLoaded is set, in which case the stored strings
		// are left unchanged.
		if (!GameStart.totalLoaded)
			return;
		playerEquipStr = string.Empty;
		if (playerUnits.Length > 0)
		{
			for (int i = 0; i < playerUnits.Length; i++)
			{
				// Units are joined with {unit} and no trailing marker, so two units give A{unit}B,
				// which matches the split in StrToEquipList.
				playerEquipStr += playerUnits[i].ExportUnitData();
				if (i < playerUnits.Length-1)
					playerEquipStr += "{unit}";
			} 
		}
		PlayerPrefSec.SetString("playerEquipStr", playerEquipStr);
		playerBackpackStr = string.Empty;
		if (playerEquipDataList.Count>0)
		{
			for (int i = 0; i < playerEquipDataList.Count; i++)
			{
				// Mounted parts are skipped here, and only entries flagged as not equipped are
				// joined with {part}; for example, three loose parts give p1{part}p2{part}p3.
				if (!playerEquipDataList[i].isEquiping)
				{
					if (playerBackpackStr != string.Empty)
						playerBackpackStr = playerBackpackStr + "{part}";
					playerBackpackStr =  playerBackpackStr + playerEquipDataList[i].basicData.OutPutDataToString();
				} 
			} 
		}
		PlayerPrefSec.SetString("playerBackpackStr", playerBackpackStr);
	}
	
	public virtual void StrToEquipList(string equip ,string backpack  ){
		
		string[]  units;
		
		EquipDataForWeaponUpgradeManager aEquipTmp = null;
		
		EquipInstance instanceTmp  = null;
		
		if (!string.IsNullOrEmpty(equip))
		{
			// Splits on the marker, ignoring case; each piece builds one UnitData, and that unit's
			// parts are added to the list as equipped.
			units = System.Text.RegularExpressions.Regex.Split(equip , "{unit}" ,System.Text.RegularExpressions.RegexOptions.IgnoreCase );
			
			playerUnits = new UnitData[units.Length];
			
			for (int i = 0 ; i < playerUnits.Length; i++)
			{
				playerUnits[i] = new UnitData();
				
				playerUnits[i].ImportUnitData(units[i]);
				
				for (int j = 0; j < playerUnits[i].myParts.Count; j++)
				{
					aEquipTmp = new EquipDataForWeaponUpgradeManager();
					
					aEquipTmp.basicData = playerUnits[i].myParts[j];
					
					aEquipTmp.isEquiping = true;
					
					// Entries are appended without clearing the list, so a second call adds to the
					// entries already there.
					playerEquipDataList.Add(aEquipTmp);
				}
			}  
		}
		if (!string.IsNullOrEmpty(backpack))
		{
			// Each backpack piece is parsed into a new EquipInstance and added as not equipped.
			string[] parts = System.Text.RegularExpressions.Regex.Split(backpack , "{part}" ,System.Text.RegularExpressions.RegexOptions.IgnoreCase );
			for (int i=0; i < parts.Length ; i++)
			{
				aEquipTmp = new EquipDataForWeaponUpgradeManager();
				
				instanceTmp  = new EquipInstance();

				instanceTmp.IntiDataFromString(parts[i]);
				
				aEquipTmp.basicData = instanceTmp;
				
				aEquipTmp.isEquiping = false;
				
				playerEquipDataList.Add(aEquipTmp);
			}
		}
	}

	public virtual void AddAEquipToBackpack(EquipInstance eq){
		EquipDataForWeaponUpgradeManager aEquipTmp = new EquipDataForWeaponUpgradeManager();

		aEquipTmp.basicData = eq;
		
		aEquipTmp.isEquiping = false;

		playerEquipDataList.Add(aEquipTmp);
	}
	
	public virtual void UpgradeEquip(){

		
	}
	
	public virtual void OnGUI(){
		       
		if(GUI.Button(new Rect(10,10,150,100), "Test new eq"))
		{
			// Passes a random integer from 0 to 6 (the upper bound of 7 is excluded), together
			// with the fixed arguments 0 and 100.
			EquipInstance tmp = RandomEquipManager.CreatAEquip(UnityEngine.Random.Range(0,7), 0 , 100);
			
			AddAEquipToBackpack(tmp);
		}
	}
	
	public virtual void SellEquip(int index){


	}
}
