/*
 * Shows one equipment slot. Inti fills the icon textures and labels from an EquipInstance, or
 * placeholders when it is null or invalid, and a click opens the equipment detail popup. Shards
 * show the count and exchange need from PlayerData, while other parts show level plus HP or DPS.
 */
using UnityEngine;


[System.Serializable]
public class SearchPartDisplayer : MonoBehaviour {
	
	public Transform myTF;
	public EquipInstance myEquip = null;
	public UITexture iconBG;
	public UITexture icon;
	public Texture iconBGNull;
	public Texture iconNull;
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public GameObject sellingCheck;
	
	//IntiProps
	static public string CSLevel = "Level{l}等级";
	static public string CSCount = "Count{l}数量";
	static public string CSXPProvide = "XP Provide: {l}拆解经验: ";
	static public string CSFirePower = "DPS{l}秒伤";
	static public string CSHP = "HP{l}耐久";
	static public string CSNeed = "Need{l}合成需求";
	
	
	
	
	public  virtual  void  Inti ( EquipInstance equip  ){
		myEquip = equip;
		//--texture
		iconBG.material = new Material( Shader.Find("Unlit/Transparent Colored") );
		icon.material = new Material( Shader.Find("Unlit/Transparent Colored") );
		if(equip == null || !equip.isValid)
		{
			iconBG.material.mainTexture = iconBGNull;
			icon.material.mainTexture = iconNull;
			nameLabel.text = string.Empty;
			infoLabel1.text = string.Empty;
			infoLabel2.text = string.Empty;
		}
		else
		{
			iconBG.material.mainTexture = equip.GetIconBg();
			icon.material.mainTexture = equip.GetIcon();
			nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(equip.myColor);
			
			nameLabel.text += equip.RefleshName() + "[-]" + "\n";

			if(equip.isShard)
			{
				
				infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSCount)+"\n";
				// Shard rows read PlayerData.singleTon.partShardsDic with the equip's webId, so an
				// entry must exist for it.
				infoLabel1.text+= PlayerData.singleTon.partShardsDic[equip.webId].myShardLastChange;
				infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSNeed)+"\n";
				infoLabel2.text+= PlayerData.singleTon.partShardsDic[equip.webId].myShadeExchangeCount;
			}
			else
			{
				infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLevel)+"\n";
				
				infoLabel1.text+= equip.myLevel;
				// Only Chassic and Turret set infoLabel2; other types keep whatever text it held
				// before.
				if(equip.myBaseType.key == "Chassic")
				{
					infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSHP)+"\n";
					// f0 rounds to a whole number, e.g. 1234.6 gives 1235; Dps below uses f1, e.g.
					// 12.34 gives 12.3.
					infoLabel2.text+= (equip.GetProp("HP")).ToString("f0");
				}
				if(equip.myBaseType.key == "Turret")
				{
					infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSFirePower)+"\n";
					infoLabel2.text+= (equip.GetProp("Dps")).ToString("f1");
				}
				
			}
			
			
		}
		
		
		// Also runs for an invalid but non-null equip, naming the GameObject by its rarity string.
		if(myEquip != null)
			name = myEquip.GetRarityString(true);
	}
	
	virtual public void LookDetail()
	{
		if(myEquip != null)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallEquipDisplayer(myEquip, "OK");
		}
	}
	
	
	virtual public void OnClick()
	{LookDetail();}
	
	

	// Use this for initialization
	virtual public void Main () {
		
	}
}
