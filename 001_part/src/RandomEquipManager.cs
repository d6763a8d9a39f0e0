/*
 * Central store for equipment definitions and how they look: rarity colours and backgrounds, base
 * and advanced equipment data, and set and evolution-buff tables. Awake registers the first
 * instance as the static singleTon, builds per-rarity materials and fills lookup dictionaries from
 * inspector arrays. Later calls replace the advanced data and fill the set and buff tables from
 * server hashtables. The static ImportEquips overloads turn a delimited string, an array or a
 * hashtable into lists of valid EquipInstance objects, resolving plain ids through equipLibrary,
 * which only ImportNewAdvancedData fills, so that call must come before id-based imports.
 */
using System;

[System.Serializable]
public class RandomEquipManager : UnityEngine.MonoBehaviour
{
	[System.NonSerialized]
	public static RandomEquipManager singleTon ;
	[System.NonSerialized]
	public static bool  keepCache;
	
	public UnityEngine.GameObject myRoot;
	
	public BaseEquipData[] baseDatas;
	public AdvanceEquipData[] advanceDatas;
	
	public System.Collections.Generic.List<AdvanceEquipData> newAdvanceDatas = new System.Collections.Generic.List<AdvanceEquipData>();
	
	public System.Collections.Generic.List<UnityEngine.Texture2D> advanceTagData = new System.Collections.Generic.List<UnityEngine.Texture2D>();
	public System.Collections.Generic.Dictionary<string,UnityEngine.Texture2D> advanceTagDataDic = new System.Collections.Generic.Dictionary<string,UnityEngine.Texture2D>();
	
	public System.Collections.Generic.Dictionary<String,BaseEquipData> baseDataDic = new System.Collections.Generic.Dictionary<String,BaseEquipData>();
	public System.Collections.Generic.Dictionary<String,AdvanceEquipData> advanceDatasDic = new System.Collections.Generic.Dictionary<String,AdvanceEquipData>();
	
	public int[] levelNeedExp;
	
	public UnityEngine.Color[] rarityColor;
	public UnityEngine.Texture[] rarityIconBg;
	public UnityEngine.Material[] rarityIconBgMat;
	public UnityEngine.Material[] rarityIconBgMatForClip;
	
	public UnityEngine.Texture[] rarityIconShardBg;
	public UnityEngine.Material[] rarityIconShardBgMat;
	public UnityEngine.Material[] rarityIconShardBgMatForClip;
	
	public UnityEngine.Texture[] GiftRarityIconBg;
	
	public int[] rarityUpgradeLevel;
	
	public System.Collections.Generic.List<EquipSet> tempEquipSet = new System.Collections.Generic.List<EquipSet>();
	public System.Collections.Generic.Dictionary<string,EquipSet> equipSetDataDic = new System.Collections.Generic.Dictionary<string,EquipSet>();
	public System.Collections.Generic.Dictionary<String,String> equipToSetIndexDic= new System.Collections.Generic.Dictionary<String,String>();
	
	
	/// <summary>
	/// Raw definition tables keyed by equipment id, sharing objects with the server data passed to
	/// ImportNewAdvancedData; string entries in ImportEquips are looked up here.
	/// </summary>
	public System.Collections.Hashtable equipLibrary;
	
	public virtual  void  Awake() 
	{
		 int i;
		// A second instance removes only this component, not its root object; the first instance
		// keeps myRoot alive across scene loads.
		if( singleTon )
		{
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			UnityEngine.Object.DontDestroyOnLoad(myRoot);
			singleTon = this;
		}
		
		// Two materials per background texture share its index: a plain unlit transparent one and
		// a soft-clip variant, so rarity index r picks rarityIconBg[r] in either form.
		rarityIconBgMat = new UnityEngine.Material[rarityIconBg.Length];
		rarityIconBgMatForClip = new UnityEngine.Material[rarityIconBg.Length];
		for(i =0; i<rarityIconBgMatForClip.Length; i++)
		{
			rarityIconBgMat[i] = new UnityEngine.Material(UnityEngine.Shader.Find("Unlit/Transparent"));
			rarityIconBgMatForClip[i] = new UnityEngine.Material(UnityEngine.Shader.Find("Unlit/Transparent Colored (SoftClip)"));
			rarityIconBgMat[i].mainTexture = rarityIconBg[i];
			rarityIconBgMatForClip[i].mainTexture = rarityIconBg[i];
		}
		
		rarityIconShardBgMat = new UnityEngine.Material[rarityIconShardBg.Length];
		rarityIconShardBgMatForClip = new UnityEngine.Material[rarityIconShardBg.Length];
		for(i =0; i<rarityIconShardBgMatForClip.Length; i++)
		{
			rarityIconShardBgMat[i] = new UnityEngine.Material(UnityEngine.Shader.Find("Unlit/Transparent"));
			rarityIconShardBgMatForClip[i] = new UnityEngine.Material(UnityEngine.Shader.Find("Unlit/Transparent Colored (SoftClip)"));
			rarityIconShardBgMat[i].mainTexture = rarityIconShardBg[i];
			rarityIconShardBgMatForClip[i].mainTexture = rarityIconShardBg[i];
		}
		
		// Later entries with the same key overwrite earlier ones, while advanceTagDataDic.Add
		// below throws on a repeated texture name.
		for(i =0; i<baseDatas.Length; i++)
		{
			baseDataDic[baseDatas[i].key] = baseDatas[i];
		}
		
		for(i =0; i<advanceDatas.Length; i++)
		{
			advanceDatas[i].Inti();
			advanceDatasDic[advanceDatas[i].key] = advanceDatas[i];
		}
		
		foreach( UnityEngine.Texture2D t in advanceTagData )
		{
			advanceTagDataDic.Add(t.name , t);
		}
	}
	
	public static  void  Inti() 
	{
		// Loads the preload scene additively only when no instance has registered yet, so repeated
		// calls do nothing once singleTon is set.
		if( !singleTon )	UnityEngine.Application.LoadLevelAdditive("RandomEquipPreload");
	}
	
	/******************************************************************************************/
	/*  전송역직렬화  */
	/******************************************************************************************/
	public static System.Collections.Generic.List<EquipInstance> ImportEquips( String  name  ) 
	{
		 System.Collections.Generic.List<EquipInstance> returnV = new System.Collections.Generic.List<EquipInstance>();
		if( String.IsNullOrEmpty(name) )	return returnV;
		
		 int i;
		string[] res =null;
		EquipInstance tempEquip =null;
		
		// Splits on the same {next} separator that ExportEquips writes, so "A{next}B" yields two
		// entries.
		res = System.Text.RegularExpressions.Regex.Split(name, "{next}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		for(i=0; i<res.Length; i++)
		{
			tempEquip = new EquipInstance();
			tempEquip.IntiDataFromString(res[i]);
			returnV.Add(tempEquip);
		}
		
		// Walks backwards so that removing an entry does not shift the ones still to be checked;
		// entries that fail to parse are dropped, not reported.
		for(i= returnV.Count-1; i>=0 ; i--)if(returnV[i] == null || !returnV[i].isValid)returnV.RemoveAt(i);
		
		
		return returnV;
	}
	
	public static System.Collections.Generic.List<EquipInstance> ImportEquips( UnityScript.Lang.Array  ary  ) 
	{
		 System.Collections.Generic.List<EquipInstance> returnV = new System.Collections.Generic.List<EquipInstance>();
		EquipInstance tempEquip =null;
		 int i;
		
		if( ary==null || ary.Count ==0 )	return returnV;
		
		for(i=0; i<ary.Count; i++)
		{
			tempEquip = new EquipInstance();
			// Each element is an inline table, a "C_" shard key looked up without its prefix
			// ("C_abc" uses "abc"), a "P_" key that gets no initialisation, or a plain id resolved
			// through equipLibrary; string elements need at least two characters for the prefix
			// check.
			if( ary[i].GetType() == typeof(System.Collections.Hashtable) )
			{
				tempEquip.IntiDataFromWeb(String.Empty + i , ary[i] as System.Collections.Hashtable);
			}
			else if( (ary[i] as String).Substring(0,2) == "C_"  )
			{
				tempEquip =  PlayerData.singleTon.partShardsDic[(ary[i] as String).Substring(2,(ary[i] as String).Length-2)].CreatAnEquipForDisplay();
			}
			else if( (ary[i] as String).Substring(0,2) != "P_"  )
			{
				tempEquip.IntiDataFromWeb(String.Empty + i , singleTon.equipLibrary[ary[i]] as System.Collections.Hashtable , true );
			}
			returnV.Add(tempEquip);
		}
		
		for(i= returnV.Count-1; i>=0 ; i--)
		if(returnV[i] == null || !returnV[i].isValid)
		returnV.RemoveAt(i);
		
		return returnV;
	}
	
	public static System.Collections.Generic.List<EquipInstance> ImportEquips( System.Collections.Hashtable  hash  ) 
	{
		 System.Collections.Generic.List<EquipInstance> returnV = new System.Collections.Generic.List<EquipInstance>();
		EquipInstance tempEquip =null;
		 int i = 0;
		
		if( hash==null || hash.Keys.Count ==0 )	return returnV;
		
		foreach( System.Collections.DictionaryEntry entry in hash )
		{
			// Only entries whose key Boo's runtime treats as true are read; inline tables use the
			// key as id, other values are ids resolved through equipLibrary, and invalid results
			// are skipped at once.
			if( Boo.Lang.Runtime.RuntimeServices.ToBool(entry.Key) ){
				tempEquip = new EquipInstance();
				
				if( entry.Value.GetType() == typeof(System.Collections.Hashtable) )		tempEquip.IntiDataFromWeb(entry.Key as String , entry.Value as System.Collections.Hashtable);
				else 																tempEquip.IntiDataFromWeb(String.Empty + i , singleTon.equipLibrary[entry.Value as String] as System.Collections.Hashtable , true );
				
				if( tempEquip.isValid ) returnV.Add(tempEquip);
			}
		}
		
		for(i= returnV.Count-1; i>=0 ; i--)
		if(returnV[i] == null || !returnV[i].isValid)
		returnV.RemoveAt(i);
		
		return returnV;
	}
	
	
	/******************************************************************************************/
	/*  직렬화  */
	/******************************************************************************************/
	public static System.String ExportEquips( System.Collections.Generic.List<EquipInstance> Equips  ) 
	{
		 int i;
		System.String returnV = null;
		// Items are joined with {next} and none follows the last one, so three items give
		// "a{next}b{next}c"; an empty list returns null.
		for(i=0; i<Equips.Count; i++)
		{
			returnV += Equips[i].OutPutDataToString();
			if( i !=Equips.Count - 1)											returnV += "{next}";
		}
		return returnV;
	}
	
	public static System.String ExportEquipsToIndexString( System.Collections.Generic.List<EquipInstance> Equips  ) 
	{
		 int i;
		System.String returnV = null;
		for(i=0; i<Equips.Count; i++)
		{
			// An invalid item adds no id but still gets its comma, so positions are kept: ids 5,
			// invalid, 9 give "5,,9".
			if( Equips[i].isValid )												returnV += Equips[i].webId;
			if( i !=Equips.Count - 1)											returnV += ",";
		}
		return returnV;
	}
	
	/******************************************************************************************/
	/*  생성  */
	/******************************************************************************************/
	public static EquipInstance CreatAEquip( int  level , float  minRare , float  maxRare  ) 
	{
		return null;
	}
	
	
	public virtual  void  ImportNewAdvancedData( System.Collections.Hashtable  tankHash  ,   System.Collections.Hashtable  tinyHash  ) 
	{
		AdvanceEquipData adEquip =null;
		
		// Clearing advanceDatasDic drops the entries Awake built from advanceDatas, so afterwards
		// it holds only server data; equipLibrary is rebuilt from scratch.
		newAdvanceDatas.Clear();
		advanceDatasDic.Clear();
		equipLibrary = new System.Collections.Hashtable();
		
		foreach( System.Collections.DictionaryEntry entry in tankHash )
		{
			adEquip = new AdvanceEquipData();
			// IntiFromNet runs before the default fields below are added, so it sees the table as
			// received.
			adEquip.IntiFromNet(entry.Key as String , entry.Value as System.Collections.Hashtable  , "Chassic");
			
			(entry.Value as System.Collections.Hashtable)["id"] = entry.Key;
			(entry.Value as System.Collections.Hashtable)["lv"] = "1";
			(entry.Value as System.Collections.Hashtable)["elv"] = "0";
			(entry.Value as System.Collections.Hashtable)["nextexp"] = "1";
			
			newAdvanceDatas.Add(adEquip);
			advanceDatasDic[entry.Key as String] = adEquip;
			
			// Stores the same table object that just received the default id, lv, elv and nextexp
			// fields, so the caller's hashtable is changed too.
			equipLibrary[entry.Key] = entry.Value;
		}
		
		// Tiny entries go through the same steps; a key already used by a chassis replaces it in
		// advanceDatasDic and equipLibrary, but both stay in newAdvanceDatas.
		foreach( System.Collections.DictionaryEntry entry in tinyHash )
		{
			adEquip = new AdvanceEquipData();
			adEquip.IntiFromNet(entry.Key as String , entry.Value as System.Collections.Hashtable  , "tiny");
			
			(entry.Value as System.Collections.Hashtable)["id"] = entry.Key;
			(entry.Value as System.Collections.Hashtable)["lv"] = "1";
			(entry.Value as System.Collections.Hashtable)["elv"] = "0";
			(entry.Value as System.Collections.Hashtable)["nextexp"] = "1";
			
			newAdvanceDatas.Add(adEquip);
			advanceDatasDic[entry.Key as String] = adEquip;
			
			equipLibrary[entry.Key] = entry.Value;
		}
	}
	
	/******************************************************************************************/
	/*  정리  */
	/******************************************************************************************/
	public virtual  int  SortByKey( AdvanceEquipData a ,AdvanceEquipData b )
	{
		// Culture-aware comparison of keys, usable as a Comparison<AdvanceEquipData> for sorting
		// lists such as newAdvanceDatas.
		return String.Compare(a.key , b.key);
	}
	
	public virtual  void  IntiSetData( System.Collections.Hashtable  hash  ) 
	{
		// All three collections are rebuilt together so that set lookups and the part-to-set map
		// stay consistent.
		tempEquipSet.Clear();
		equipSetDataDic.Clear();
		equipToSetIndexDic.Clear();
		
		foreach( System.Collections.DictionaryEntry entry in hash )
		{
			EquipSet nSet = new EquipSet();
			nSet.Inti(entry.Key as String , entry.Value as System.Collections.Hashtable);

			tempEquipSet.Add(nSet);
			equipSetDataDic.Add(nSet.myKey , nSet); 
			// Maps every contained part key to its set key; a part listed in two sets makes Add
			// throw and stops the rest of the load.
			foreach ( string i in nSet.myContains )
				equipToSetIndexDic.Add(i , nSet.myKey);
		}
	}
	
	public System.Collections.Generic.Dictionary<string , EvolutionBuff>	eBuffDic = new System.Collections.Generic.Dictionary<string , EvolutionBuff>();
		
	public virtual  void  IntiBuffData( System.Collections.Hashtable  hash  ) 
	{
		eBuffDic.Clear();
		
		foreach( System.Collections.DictionaryEntry entry in hash )
		{
			EvolutionBuff eBuff = new EvolutionBuff();
			// Each value must be a numeric string, since EvolutionBuff parses it with float.Parse,
			// which throws otherwise.
			eBuff.Inti(entry.Key as String , entry.Value as String);
			
			eBuffDic.Add(eBuff.key , eBuff);
		}
	}
	
	public virtual  void  Main() 
	{
	}
}
