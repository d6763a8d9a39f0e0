/*
 * Holds one equipment part's state, built either from a "{n}"-separated string or from a server
 * Hashtable merged with the defaults of its advance type held by RandomEquipManager.singleTon.
 * Both init paths resolve the advance and base data, set isValid and then call RefleshName and
 * RefleshColor, and the string path also runs CountProp. Stats live as strings in propDic:
 * GetPropStandard parses them on read, GetProp applies buff multipliers and adds, and the display
 * methods walk myBaseType.basicProps to build NGUI colour-tagged text. Many methods branch on
 * isIntiFromWeb. Exp gain and level preview work only for string-built instances, while sell and
 * feed values are reported only for web-built ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using U = UnityEngine.Mathf;

/// <summary>
/// this class is for both front and back end.
/// string key is different but still in same type
/// will only use for equip Data
/// this is a parent class for models and skills that on the equip
/// </summary>
[System.Serializable]
public class EquipInstance
{
    /// <summary>
    /// Set by RefleshName from the advance type, with a "UNKNOWN!" fallback and a shard suffix.
    /// </summary>
    public string myName;
    /// <summary>
    /// Filled by RefleshColor from rarityColor indexed by myRarity, and turned into the NGUI tag by
    /// RefleshNguiColorName.
    /// </summary>
    public Color myColor;

    /// <summary>
    /// Both types come from the manager dictionaries. A missing key throws inside the init try
    /// blocks, which then sets isValid to false.
    /// </summary>
    public BaseEquipData myBaseType;
    public AdvanceEquipData myAdvanceType;

    //is there valid data? will be false if lost parameters needed
    public bool isValid;

    /// <summary>
    /// Set true only in IntiDataFromWeb, when the instance was already valid before the call and
    /// the loaded level name is a substring of "PartManagementUnitAssembly".
    /// </summary>
    public bool isNewValue = false;//能不能生成一个突a的v

    //is this a instance of shard
    public bool isShard;

    //instance value
    //watch the rate
    public int myRarity;
    /// <summary>
    /// Level, max level and exp are filled from the server keys "lv", "maxlv", "exp", "nextexp" and
    /// "allexp" on the web path. The string path fills only myLevel and myExp.
    /// </summary>
    public int myLevel;
    public int myMaxLevel;
    public int myExp;
    public int myNextExp;
    public string myExpRate;
    public int myExpToTheMax;
    public int myDisExp;
    //吃掉这东西给的强化价格 其实意思狠单一
    public int myDisPrice;
    //卖掉这东西得到的价格
    public int mySellPrice;
    // 该零件的当前级虽有经验值
    public int myCurLevelExp;

    //string to know its advance type key
    public string myAdvanceTypeKey;
    //lv and sfth then bullet speed, fire damage
    //those contain important data which do not provide on AdvanceData
    public Dictionary<string, string> propDic = new Dictionary<string, string>();

    public bool isEquiping;

    //Evolution system: 進化系統
    public int evolutionLevel = 0;
    /// <summary>
    /// IntiDataFromWeb builds eBuff only when this is above zero.
    /// </summary>
    public int evolutionLevelMax = 0;
    //+1 to upgrade name stuff from [datasheet]/AdvanceEquipData/evolutionName
    [System.NonSerialized]
    public static string[] evolutionName = new string[] { "{l}", "+1{l}-改", "+2{l}-强", "+2{l}-极" };
    //Addition Effect for Evolution
    public string evolutionType;
    /// <summary>
    /// Holds the type's buffs for stages 0 through evolutionLevel, skipping null or keyless ones.
    /// It stays null unless evolutionLevelMax &gt; 0 on the web path.
    /// </summary>
    public List<EvolutionBuff> eBuff;

    private UnitData myUnit;

    //store basic data
    public virtual void IntiDataFromString(string str)
    {
        // Marks this as a string-built instance, which unlocks GetExp and ExpectLevelWithExpGet
        // and zeroes the exp and sell values.
        isIntiFromWeb = false;

        //what order for a parameter
        //key,type,level

        string[] strArray = Regex.Split(str, "{n}", RegexOptions.IgnoreCase);
        // Holds the third field, where the integer part is the level and the fraction is the share
        // of that level's exp.
        float tmpNum = 0;

        // With fewer than three fields, only isValid changes. Name, colour and props keep whatever
        // they held before.
        if (strArray.Length < 3)
            isValid = false;
        else
        {
            //first int key
            try
            {
                // A key missing from either dictionary throws here and ends in the catch below.
                myAdvanceTypeKey = strArray[0];
                myAdvanceType = RandomEquipManager.singleTon.advanceDatasDic[myAdvanceTypeKey];
                myBaseType = RandomEquipManager.singleTon.baseDataDic[myAdvanceType.myBaseEquipType];

                tmpNum = float.Parse(strArray[2]);
                // Example: field "3.25" with levelNeedExp[3] = 400 gives myLevel 3 and myExp
                // Round(0.25 * 400) = 100.
                myLevel = (int)tmpNum;
                // Levels at or past the end of levelNeedExp have no threshold to scale by, so exp
                // is zeroed instead of indexing out of range.
                if (myLevel >= RandomEquipManager.singleTon.levelNeedExp.Length)
                    myExp = 0;
                else
                    myExp = (int)U.Round((tmpNum - myLevel) * RandomEquipManager.singleTon.levelNeedExp[myLevel]);
                //取小数后两位 并且用当前等级的所需经验值转换为正确的经验值
            }
            catch (System.Exception e)
            {
                // Any parse or lookup failure logs, marks the instance invalid and returns before
                // the name, colour and props are refreshed.
                Debug.Log(e);
                isValid = false;
                return;
            }
            isValid = true;
            // myRarity is not assigned on this path, so RefleshColor uses its current value.
            // CountProp needs isValid already true, which is why it comes last.
            RefleshName();
            RefleshColor();
            CountProp(myLevel);
        }
    }

    /// <summary>
    /// True after IntiDataFromWeb gets a non-null hash, and false after IntiDataFromString.
    /// </summary>
    public bool isIntiFromWeb;//this is for debug dataTest only
    //this is contain all the config, even the one ignore by Server - > in Datasheet
    public string webId;//this one for connect with webCloud record
    /// <summary>
    /// Passes staticData false, so the caller's Hashtable itself receives the merged defaults and
    /// the rewritten array entries.
    /// </summary>
    public virtual void IntiDataFromWeb(string id, Hashtable dataHash)
    {
        IntiDataFromWeb(id, dataHash, false);
    }
    /// <summary>
    /// With staticData true, the top-level entries are first copied into a new Hashtable, so the
    /// merge below leaves the source table's keys unchanged, as IntiAsShard needs for equipLibrary
    /// entries. The values themselves are shared references.
    /// </summary>
    public virtual void IntiDataFromWeb(string id, Hashtable dataHash, bool staticData)
    {
        //item to store the real thing that will decide what data player gets
        //dataHash is the original one.
        Hashtable hashToStore = null;
        //convert to Hashtable
        if (staticData)
        {
            hashToStore = new Hashtable();
            foreach (DictionaryEntry singleData in dataHash)
            {
                hashToStore.Add(singleData.Key, singleData.Value);
            }
        }
        else
            hashToStore = dataHash;
        // Reads isValid from the previous initialisation, before this call resets it.
        if (isValid && "PartManagementUnitAssembly".Contains(Application.loadedLevelName))
            isNewValue = true;//新出来的!

        // A null table marks the instance invalid and changes nothing else.
        if (hashToStore == null)
            isValid = false;
        else
        {
            //getting data from API!
            isIntiFromWeb = true;
            // An empty id keeps any earlier webId.
            if(!string.IsNullOrEmpty(id)) webId = id;

            //first int key
            try//trying to retrive data
            {
                // "id" carries the advance type key. If it is missing or not a string, the
                // instance is marked invalid and the method returns early.
                myAdvanceTypeKey = hashToStore["id"] as string;
                if (string.IsNullOrEmpty(myAdvanceTypeKey))
                {
                    isValid = false;
                    return;
                }

                myAdvanceType = RandomEquipManager.singleTon.advanceDatasDic[myAdvanceTypeKey];
                myBaseType = RandomEquipManager.singleTon.baseDataDic[myAdvanceType.myBaseEquipType];

                //handle with formula for all essential properties
                //however
                //we must keep some of it;

                //基础部分添加 到这里是把型号里面的基础属性给添加进去了
                if (myAdvanceType.myData != null)
                {
                    // Keys the server did not send are filled from the type's defaults. When the
                    // default is a [base, perLevel] array and the server sent a plain string, they
                    // are merged into [serverValue, defaultPerLevel]. Example: server "hp" = "1.2"
                    // with default ["1.0","0.05"] becomes ["1.2","0.05"].
                    foreach (DictionaryEntry dicEntry in myAdvanceType.myData)
                    {
                        if (!hashToStore.ContainsKey(dicEntry.Key))
                            hashToStore.Add(dicEntry.Key, dicEntry.Value);
                        else if (dicEntry.Value.GetType() == typeof(UnityScript.Lang.Array) && hashToStore[dicEntry.Key].GetType() == typeof(string))
                        {

                            UnityScript.Lang.Array newEntry = new UnityScript.Lang.Array();
                            newEntry.Add((hashToStore[dicEntry.Key] as string)); 
                            newEntry.Add(((dicEntry.Value as UnityScript.Lang.Array)[1] as string));
                            hashToStore.Remove(dicEntry.Key as string);
                            hashToStore.Add(dicEntry.Key as string, newEntry);
                        }
                    }
                }

                // Rarity always comes from the advance type, never from the server.
                myRarity = myAdvanceType.rarity;

                //接下来是动态数值 看文档

                if (hashToStore.ContainsKey("exp"))
                    myExp = (int)float.Parse(hashToStore["exp"] as string);
                // "nextexp" is the exp still needed, so the current exp is added to make an
                // absolute threshold. It must be parsed after "exp". Example: exp 30 and nextexp
                // 70 give myNextExp 100.
                if (hashToStore.ContainsKey("nextexp"))
                    myNextExp = (int)(float.Parse(hashToStore["nextexp"] as string) + myExp);
                if (hashToStore.ContainsKey("allexp"))
                    myExpToTheMax = (int) float.Parse(hashToStore["allexp"] as string);

                // Without "lv" the previous myLevel stays.
                if (hashToStore.ContainsKey("lv"))
                    myLevel = int.Parse(hashToStore["lv"] as string);
                // Without "maxlv" the max becomes 0, so the check below always shows "100%".
                if (hashToStore.ContainsKey("maxlv"))
                    myMaxLevel = int.Parse(hashToStore["maxlv"] as string);
                else
                    myMaxLevel = 0;

                // Below max level the rate is capped at "99%", so a formatted "100%" never appears
                // before the part reaches max level.
                if (myLevel >= myMaxLevel)
                    myExpRate = "100%";
                else
                {
                    myExpRate = GlobalFormulaForEquipSystem.TwoFloatToRate(myExp, myNextExp, 0);

                    if (myExpRate == "100%")
                        myExpRate = "99%";
                }

                //for 零件進化
                evolutionLevel = myAdvanceType.evolutionLevel;
                // The loop below indexes myAdvanceType.eBuff up to evolutionLevel inclusive. That
                // list needs evolutionLevel + 1 entries, or the catch marks the whole instance
                // invalid.
                evolutionLevelMax = myAdvanceType.evolutionLevelMax;
                if (evolutionLevelMax > 0)
                {
                    if (hashToStore.ContainsKey("elv"))
                        evolutionLevel = int.Parse(hashToStore["elv"] as string);
                    eBuff = new List<EvolutionBuff>();
                    for (int r = 0; r <= evolutionLevel; r++)
                    {
                        //check for buff is null or not
                        if (myAdvanceType.eBuff[r] != null && !string.IsNullOrEmpty(myAdvanceType.eBuff[r].key))
                            eBuff.Add(myAdvanceType.eBuff[r]);
                    }
                }

                // The feed and price keys are optional, and an absent key keeps the field's
                // previous value.
                if (hashToStore.ContainsKey("disexp"))
                    myDisExp = int.Parse(hashToStore["disexp"] as string);

                //从近战三人的系统驱逐出来的属性 匆匆忙忙也只有自己算
                if (hashToStore.ContainsKey("upprice"))
                    myDisPrice = int.Parse(hashToStore["upprice"] as string);
                //多加一个卖钱选项
                if (hashToStore.ContainsKey("price"))
                    mySellPrice = int.Parse(hashToStore["price"] as string);

                //基础属性部分
                if (myBaseType.key == "Chassic")
                {

                    //hard code it for now
                    if(hashToStore.ContainsKey("leading"))
                    {
                        // The one "leading" value fills both BuildCost and BuildTime.
                        propDic["BuildCost"] = hashToStore["leading"] as string;
                        propDic["BuildTime"] = hashToStore["leading"] as string;
                    }
                    if (hashToStore.ContainsKey("rpm"))
                        propDic["C_RotateSpeed"] = hashToStore["rpm"] as string;
                    if (hashToStore.ContainsKey("hp"))
                        propDic["HP"] = hashToStore["hp"] as string;
                    if (hashToStore.ContainsKey("amr"))
                        propDic["Armor"] = hashToStore["amr"] as string;
                    if (hashToStore.ContainsKey("spd"))
                        propDic["Speed"] = hashToStore["spd"] as string;
                    // Weapons are read as dmg1, dmg2 and so on until the first missing index. Each
                    // one adds dmg{n}/spd{n} to dps, and a missing spd{n} throws and invalidates
                    // the whole init. Example: dmg1 "40", spd1 "2", dmg2 "10", spd2 "0.5" give Dps
                    // "40". Dps is written only if dmg1 exists.
                    float dps = 0;
                    for (int dn = 1; hashToStore.ContainsKey("dmg" + dn); dn++)
                    {
                        propDic["damage" + dn] = hashToStore["dmg" + dn] as string;
                        dps += (float.Parse(hashToStore["dmg" + dn] as string))/(float.Parse(hashToStore["spd"+dn] as string));
                        if (hashToStore.ContainsKey("prc" + dn))
                            propDic["prc" + dn] = hashToStore["prc" + dn] as string;
                        if (hashToStore.ContainsKey("spd" + dn))
                            propDic["firerate" + dn] = hashToStore["spd" + dn] as string;
                        if (hashToStore.ContainsKey("rpm" + dn))
                            propDic["rotate" + dn] = hashToStore["rpm" + dn] as string;
                        if (hashToStore.ContainsKey("rg" + dn))
                            propDic["range" + dn] = hashToStore["rg" + dn] as string;
                        propDic["Dps"] = string.Empty + dps;
                    }
                    // VehicleType is the advance key text before its first "-", so "Tank-01" would
                    // give "Tank".
                    string[] stringSplit = Regex.Split(myAdvanceType.key, "-", RegexOptions.IgnoreCase);
                    propDic["VehicleType"] = stringSplit[0];
                }
                else
                {
                    // For non-chassis parts each stat is either a scalar or a [base, perLevel]
                    // array. The second element goes to a "_levelAdd" key that
                    // GetAPorpStrForPopupDisplay multiplies by the preview level. The _mul and
                    // _add suffixes match the naming GetProp uses for buffs.
                    if (hashToStore.ContainsKey("hp"))
                        if (hashToStore["hp"].GetType() == typeof(UnityScript.Lang.Array))
                        {
                            propDic["HP_mul"] = (hashToStore["hp"] as UnityScript.Lang.Array)[0] as string;
                            propDic["HP_mul_levelAdd"] = (hashToStore["hp"] as UnityScript.Lang.Array)[1] as string;
                        }
                        else
                            propDic["HP_mul"] = hashToStore["hp"] as string;
                    if (hashToStore.ContainsKey("amr"))
                        if (hashToStore["amr"].GetType() == typeof(UnityScript.Lang.Array))
                        {
                            propDic["Armor_add"] = (hashToStore["amr"] as UnityScript.Lang.Array)[0] as string;
                            propDic["Armor_add_levelAdd"] = (hashToStore["amr"] as UnityScript.Lang.Array)[1] as string;
                        }
                        else
                            propDic["Armor_add"] = hashToStore["amr"] as string;
                    if (hashToStore.ContainsKey("spd"))
                        if (hashToStore["spd"].GetType() == typeof(UnityScript.Lang.Array))
                        {
                            propDic["Speed_add"] = (hashToStore["spd"] as UnityScript.Lang.Array)[0] as string;
                            propDic["Speed_add_levelAdd"] = (hashToStore["spd"] as UnityScript.Lang.Array)[1] as string;
                        }
                        else
                            propDic["Speed_add"] = hashToStore["spd"] as string;
                    

                    //武装部分添加 因为还没胖次 先来个姑且版武装部分
                    if (hashToStore.ContainsKey("dmg"))
                        if (hashToStore["dmg"].GetType() == typeof(UnityScript.Lang.Array))
                        {
                            propDic["damage1_mul"] = (hashToStore["dmg"] as UnityScript.Lang.Array)[0] as string;
                            propDic["damage1_mul_levelAdd"] = (hashToStore["dmg"] as UnityScript.Lang.Array)[1] as string;
                        }
                        else
                            propDic["damage1_mul"] = hashToStore["dmg"] as string;
                    if (hashToStore.ContainsKey("prc"))
                        if (hashToStore["prc"].GetType() == typeof(UnityScript.Lang.Array))
                        {
                            propDic["prc1_add"] = (hashToStore["prc"] as UnityScript.Lang.Array)[0] as string;
                            propDic["prc1_add_levelAdd"] = (hashToStore["prc"] as UnityScript.Lang.Array)[1] as string;
                        }
                        else
                            propDic["prc1_add"] = hashToStore["prc"] as string;
                    if (hashToStore.ContainsKey("rg"))
                        if (hashToStore["rg"].GetType() == typeof(UnityScript.Lang.Array))
                        {
                            propDic["range1_add"] = (hashToStore["rg"] as UnityScript.Lang.Array)[0] as string;
                            propDic["range1_add_levelAdd"] = (hashToStore["rg"] as UnityScript.Lang.Array)[1] as string;
                        }
                        else
                            propDic["range1_add"] = hashToStore["rg"] as string;
                    if (hashToStore.ContainsKey("spdx"))
                        if (hashToStore["spdx"].GetType() == typeof(UnityScript.Lang.Array))
                        {
                            propDic["firerate1_mul"] = (hashToStore["spdx"] as UnityScript.Lang.Array)[0] as string;
                            propDic["firerate1_mul_levelAdd"] = (hashToStore["spdx"] as UnityScript.Lang.Array)[1] as string;
                        }
                        else
                            propDic["firerate1_mul"] = hashToStore["spdx"] as string;
                }
            }
            catch (System.Exception e)//error
            {
                // propDic entries written before the failure stay in place, but isValid makes
                // GetPropStandard return 0 for all of them.
                Debug.Log(e);
                isValid = false;
                return;
            }
            //no problem
            isValid = true;
            // Unlike the string path, CountProp is not called here.
            RefleshName();
            RefleshColor();
        }
    }

    /// <summary>
    /// Null data does nothing. Otherwise the shard is built from a copy of the library entry, or,
    /// without one, from a hash holding only "id", so its stats come entirely from the type
    /// defaults. isShard is set after the init has run, so the myName built inside it has no shard
    /// suffix until RefleshName runs again. isShard is set even if the init failed.
    /// </summary>
    public virtual void IntiAsShard(AdvanceEquipData data)
    {
        //convert Shard To EquipInst
        if (data != null)
        {
            if (RandomEquipManager.singleTon.equipLibrary.ContainsKey(data.key))
            {
                // The webId becomes "shard_" plus the type key.
                IntiDataFromWeb("shard_" + data.key, RandomEquipManager.singleTon.equipLibrary[data.key] as Hashtable, true);
            }
            else
            {
                Hashtable shardHash = new Hashtable();
                shardHash["id"] = data.key;
                IntiDataFromWeb("shard_" + data.key, shardHash);
            }
            isShard = true;
        }

    }

    //output data base
    //will be used for Web communicate
    public virtual string OutPutDataToString()
    {
        // The base version returns an empty string; overrides supply the serialised form.
        return string.Empty;
    }

    //title to show player
    public virtual string RefleshName()
    {

        // Needs myAdvanceType to be set and throws otherwise. The shard suffix depends on isShard
        // at the moment of the call, and "Driver" bases get a different suffix.
        myName = myAdvanceType.GetName();
        if (string.IsNullOrEmpty(myName))
            myName = "UNKNOWN!";

        //handle with addName
        if (isShard)
            if(myBaseType.key != "Driver")
                myName += " 碎片";
            else
                myName += " 基因碎片";
        return myName;
    }

    public virtual string RefleshNguiColorName()
    {
        return RefleshNguiColorName(false);
    }

    /// <summary>
    /// Builds the colour tag, an optional "Lv{n} ", the name, "+{evo}" when evolved, and a closing
    /// "[-]". Example: level 5 and evolution 2 give "&lt;tag&gt;Lv5 Name+2[-]".
    /// </summary>
    public virtual string RefleshNguiColorName(bool withLevel)
    {
        string name = GlobalFormulaForEquipSystem.ColorToHexForNgui(myColor);

        if (withLevel)
            name += "Lv" + myLevel + " ";

        name += RefleshName();

        if (evolutionLevel > 0)
            name += "+" + evolutionLevel;

        name += "[-]";
        return name;
    }

    public virtual void RefleshColor()
    {
        // myRarity must be a valid index into rarityColor.
        myColor = RandomEquipManager.singleTon.rarityColor[myRarity];
    }


    //retrive propoties, number and str
    public virtual string GetPropStr(string popName)
    {

        // A missing key gives an empty string rather than throwing.
        if (propDic.ContainsKey(popName))
            return propDic[popName];
        else
            return string.Empty;
    }

    public virtual float GetProp(string popName)
    {
        return GetPropStandard(popName);
    }
    /// <summary>
    /// With a buff the value becomes base * (1 + mul) + add, so base 100, mul 0.2 and add 5 give
    /// 125. "Dps" is recomputed from the first weapon only: damage1 40 with mul 0.5 gives 60,
    /// firerate1 2 with add 1 gives 3, and the result is 20. The stored Dps is ignored.
    /// </summary>
    public virtual float GetProp(string popName, PropAddDic buff)
    {
        //handle with mulitp add thingy
        float rt = GetPropStandard(popName);
        if (buff != null)
        {
            //for dps
            if (popName == "Dps")
            {
                rt = GetPropStandard("damage1") * (1 + buff.Get("damage1_mul")) + buff.Get("damage1_add");
                rt /= GetPropStandard("firerate1") * (1 + buff.Get("firerate1_mul")) + buff.Get("firerate1_add");
            }
            else
            {
                rt *= (1 + buff.Get(popName + "_mul"));
                rt += buff.Get(popName + "_add");
            }
        }
        return rt;
    }

    public virtual float GetPropStandard(string popName)
    {
        // Invalid instances report 0 for every stat.
        if (!isValid) return 0;
        float tmpNum;
        try
        {
            // Missing keys, null values and unparsable text all end in the catch and count as 0.
            tmpNum = float.Parse(propDic[popName]);
        }
        catch (System.Exception)
        {
            //thie one usually when properity not found at all
            tmpNum = 0;
        }

        return tmpNum;
    }


    //to give a show number for player
    public virtual float GetPropTotal(string popName)
    {
        // The result equals GetPropStandard, including 0 for invalid instances.
        float showNum;

        if (!isValid)
            return 0;

        float numBase = 0;
        try
        {
            numBase = GetPropStandard(popName);
            showNum = numBase;
        }
        catch (System.Exception)
        {
            //thie one usually when properity not found at all
            showNum = 0;
        }
        return showNum;
    }


    /// <summary>
    /// Builds the multi-line stat text: a red shard-need header for shards, then one localised
    /// "PartPorpF_" template per basic prop with "{value}" filled in. fInfo and fPure are updated
    /// only for web-built instances; otherwise they keep their starting 0.
    /// </summary>
    public virtual string CountProp(int level)
    {
        if (!isValid) return string.Empty;
        int i = 0;
        BaseProp curProp = null;
        string propName = null;
        string tmpStr = null;
        float fInfo = 0;
        float fPure = 0;
        float pchg = 0;
        string arg = string.Empty;
        string tk = null;
        if (isShard)
        {
            
                arg += ("[ff0000]" + LocLang.GetLocString("PartPorpF_ShardNeed").Replace("{value}", "" + myAdvanceType.shardNeed) + "[-]\n\n");
        }
            
        for (i = 0; i < myBaseType.basicProps.Length; i++)
        {
            tk = arg;
            curProp = myBaseType.basicProps[i];
            if(isIntiFromWeb)
            {
                try
                {
                    fInfo = GetProp(curProp.key);
                    fPure = GetPropStandard(curProp.key);
                }
                catch (System.Exception)
                {
                    fInfo = 0;
                }
            }

            if (!string.IsNullOrEmpty(curProp.displayKey))
                propName = LocLang.GetLocString("PartPorpF_" + curProp.displayKey);
            else
                propName = LocLang.GetLocString("PartPorpF_" + curProp.key);

            // The values differ only when a subclass overrides GetProp. The line then shows the
            // delta, e.g. 12.5 against 10 with floatEnable 1 gives "12.5 (+2.5)".
            if (fInfo == fPure)
                tmpStr = fInfo.ToString("f" + curProp.floatEnable);
            else
            {
                pchg = fInfo - fPure;
                if (pchg >= 0)
                    tmpStr = fInfo.ToString("f" + curProp.floatEnable) + " (+" + pchg.ToString("f" + curProp.floatEnable) + ")";
                else
                    tmpStr = fInfo.ToString("f" + curProp.floatEnable) + " (" + pchg.ToString("f" + curProp.floatEnable) + ")";
            }

            // Non-white props wrap the whole localised line in their own colour tag.
            if (curProp.propColor != Color.white)
            {
                propName = GlobalFormulaForEquipSystem.ColorToHexForNgui(curProp.propColor) + propName + "[-]";
            }
            arg += propName.Replace("{value}", tmpStr);
            arg += "\n";
            //新增了stealth属性 得在这里设置一下不显示它 修改于20150526
            if (curProp.isHide)
                arg = tk;
        }
        //delet last "\n"
        if (arg[arg.Length - 1] == '\n')
            arg = arg.Remove(arg.Length - 1, 1);
        return arg;
    }

    /// <summary>
    /// isHide属性仅用于人形界面
    /// </summary>
    /// <param name="propKey"></param>
    /// <returns></returns>
    public virtual string GetAPorpStrForPopupDisplay(string propKey)
    {
        return GetAPorpStrForPopupDisplay(propKey, null, 0);
    }

    public virtual string GetAPorpStrForPopupDisplay(string propKey, PropAddDic buff)
    {
        return GetAPorpStrForPopupDisplay(propKey, buff, 0);
    }

    public virtual string GetAPorpStrForPopupDisplay(string propKey, int levelPreview)
    {
        return GetAPorpStrForPopupDisplay(propKey, null, levelPreview);
    }

    /// <summary>
    /// Looks up the prop in basicProps, where the last match wins. An unknown key returns an empty
    /// string. levelPreview adds that many "_levelAdd" steps to the buffed value. Example:
    /// damage1_mul 0.2, levelAdd 0.01, preview 3 and floatEnable 1 give 0.23, shown as a rate
    /// "+23.0%". This uses the "PartPorp_" templates, not the "PartPorpF_" ones CountProp uses.
    /// </summary>
    public virtual string GetAPorpStrForPopupDisplay(string propKey, PropAddDic buff, int levelPreview)
    {
        string returnStr = null;
        float fInfo = 0;
        //get base prop first
        BaseProp curProp = null;
        for (int i = 0; i < myBaseType.basicProps.Length; i++)
            if (myBaseType.basicProps[i].key == propKey)
                curProp = myBaseType.basicProps[i];//found!

        //check has or not
        if (curProp == null)
            return string.Empty;//bye bye

        //start count value
        fInfo = GetProp(propKey, buff);

        if (levelPreview > 0)
            fInfo += levelPreview * GetProp(propKey + "_levelAdd");

        // A zero value turns the whole entry grey, and the later "  -[-]" closes that grey tag.
        if (fInfo == 0)
            returnStr = "[888888]";
        else
            returnStr = string.Empty;

        //color name - start name
        if (!string.IsNullOrEmpty(curProp.displayKey))
            returnStr += (LocLang.GetLocString("PartPorp_" + curProp.displayKey));
        else
            returnStr += (LocLang.GetLocString("PartPorp_" + curProp.key));

        //start val

        if (fInfo == 0)
            returnStr += "  -[-]";
        else if (curProp.displayAsRate)
        {
            // Positive rates get an explicit "+", while negative ones already carry their minus
            // sign.
            if (fInfo > 0)
                returnStr += ("  [00ff00]+" + (fInfo * 100).ToString("f" + curProp.floatEnable) + "%[-]");
            else
                returnStr += ("  [00ff00]" + (fInfo * 100).ToString("f" + curProp.floatEnable) + "%[-]");
        }
        else
            returnStr += ("  [00ff00]" + (fInfo).ToString("f" + curProp.floatEnable) + "[-]");

        return returnStr;
    }

    /// <summary>
    /// Only props with a non-zero unbuffed value are listed, in basicProps order.
    /// </summary>
    public virtual List<string> GetPorpStrListForPopupDisplay()
    {
        List<string> rt = new List<string>();
        for (int i = 0; i < myBaseType.basicProps.Length; i++)
            if(GetProp(myBaseType.basicProps[i].key)!=0)
                rt.Add(GetAPorpStrForPopupDisplay(myBaseType.basicProps[i].key));
        return rt;
    }

    /// <summary>
    /// Uses the same non-zero filter as GetPorpStrListForPopupDisplay but returns the keys.
    /// </summary>
    public virtual List<string> GetPropKeyList()
    {
        List<string> rt = new List<string>();
        for(int i = 0; i < myBaseType.basicProps.Length; i++)
            if(GetProp(myBaseType.basicProps[i].key)!=0 )
                rt.Add(myBaseType.basicProps[i].key);
        return rt;
    }

    /// <summary>
    /// Labels come from curProp.name cut at langIndex on "{l}", not from LocLang. Web-built
    /// instances show only the current value, while others show the "→" form. A newline goes
    /// between lines, and if the last prop is hidden, the newline left by the one before it is
    /// trimmed below.
    /// </summary>
    public virtual string CountPropWithExpectLevel(int level)
    {
        if (!isValid) return string.Empty;
        int i = 0;
        BaseProp curProp = null;
        string propName = null;
        string tmpStr = null;
        string preStr = null;
        string afStr = null;
        float fInfo = 0;
        float pchg = 0;
        string arg = string.Empty;
        string tk = null;
        for (i = 0; i < myBaseType.basicProps.Length; i++)
        {
            tk = arg;
            curProp = myBaseType.basicProps[i];
            if (isIntiFromWeb)
            {
                try
                {
                    fInfo = GetProp(curProp.key);
                }
                catch (System.Exception)
                {
                    fInfo = 0;
                }
            }

            propName = GlobalFormulaForEquipSystem.GetACutFormString(curProp.name, "{l}", GlobalOption.langIndex);

            preStr = fInfo.ToString("f" + curProp.floatEnable);
            afStr = pchg.ToString("f" + curProp.floatEnable);
            if (isIntiFromWeb)
                tmpStr = preStr;
            else
                tmpStr = preStr + " → " + afStr;

            arg += propName.Replace("{value}", tmpStr);
            if (i != myBaseType.basicProps.Length - 1)
                arg += "\n";

            //隐藏属性就不显示了
            if (curProp.isHideForLevelUp)
                arg = tk;
        }
        //delet last "\n"
        if (arg[arg.Length - 1] == '\n')
            arg = arg.Remove(arg.Length - 1, 1);
        return arg;
    }

    /// <summary>
    /// Pairs this instance's value with another's for each of this instance's basic props, e.g.
    /// "120 [00ff00]→ 150[-]". another must be non-null, and stats it lacks read as 0.
    /// </summary>
    public virtual string CompareWithAnother(EquipInstance another)
    {
        if (!isValid) return string.Empty;
        int i = 0;
        BaseProp curProp = null;
        string propName = null;
        string tmpStr = null;
        string preStr = null;
        string afStr = null;
        float fInfo = 0;
        float fPure = 0;
        string arg = string.Empty;
        string tk = null;
        for (i = 0; i < myBaseType.basicProps.Length; i++)
        {
            tk = arg;
            curProp = myBaseType.basicProps[i];

            fInfo = GetProp(curProp.key);
            fPure = another.GetProp(curProp.key);

            propName = GlobalFormulaForEquipSystem.GetACutFormString(curProp.name, "{l}", GlobalOption.langIndex);

            preStr = fInfo.ToString("f" + curProp.floatEnable);
            afStr = fPure.ToString("f" + curProp.floatEnable);
            tmpStr = preStr +" [00ff00]→ "+ afStr + "[-]";

            arg += propName.Replace("{value}", tmpStr);
            if (i != myBaseType.basicProps.Length - 1)
                arg += "\n";

            if (curProp.isHideForLevelUp)
                arg = tk;
        }
        //delet last "\n"
        if (arg[arg.Length - 1] == '\n')
            arg = arg.Remove(arg.Length - 1, 1);
        return arg;
    }

    //get GameObject info list
    public virtual GameObject GetModel(int index)
    {
        return myAdvanceType.GetModel(index);
    }
    public virtual GameObject GetSubModel(int index)
    {
        return myAdvanceType.GetSubModel(index);
    }

    /// <summary>
    /// Only web-built instances report the exp they give when consumed; GetMoneyForExp below has no
    /// such check.
    /// </summary>
    public virtual float GetExpProvide()
    {
        if (isIntiFromWeb)
            return myDisExp;
        else
            return 0;
    }

    public virtual float GetMoneyForExp()
    {
        return myDisPrice;
    }

    public virtual int GetMoneyForSell()
    {
        if (isIntiFromWeb)
            return mySellPrice;
        else
            return 0;
    }

    //actived by materials to give exp
    public virtual void GetExp(int exp)
    {
        // Web-built instances ignore exp here. Otherwise AddExpToLevelUp advances the (level, exp)
        // pair against levelNeedExp up to myMaxLevel, and the stat text is rebuilt.
        if (isIntiFromWeb)
            return;//do nothing!
        Vector2 levelNExp = GlobalFormulaForEquipSystem.AddExpToLevelUp(new Vector2(myLevel, myExp), exp, RandomEquipManager.singleTon.levelNeedExp, myMaxLevel);
        myLevel = (int)levelNExp.x;
        myExp = (int)levelNExp.y;
        CountProp(myLevel);
    }

    //給出應用一個經驗獲得後，新等級和現有經驗，在强化界面使用
    public virtual Vector2 ExpectLevelWithExpGet(int exp)
    {
        // Same calculation as GetExp but leaves the instance unchanged. Web-built instances get
        // (0, 0).
        if (!isIntiFromWeb)
            return GlobalFormulaForEquipSystem.AddExpToLevelUp(new Vector2(myLevel, myExp), exp, RandomEquipManager.singleTon.levelNeedExp, myMaxLevel);
        else
            return Vector2.zero;
    }

    public virtual Texture GetIcon(int faction)
    {
        return myAdvanceType.GetIcon();
    }

    public virtual Texture GetBigIcon()
    {
        return myAdvanceType.GetBigIcon();
    }

    public virtual Texture GetIcon()
    {
        return GetIcon(GlobalOption.playerFaction);
    }

    public virtual Material GetMatClip(int faction)
    {
        // Returns null when there is no advance type, instead of throwing like the icon getters.
        if(myAdvanceType == null)
            return null;
        return myAdvanceType.GetIconMatClip();
    }

    public virtual Material GetMatClip()
    {
        return GetMatClip(GlobalOption.playerFaction);
    }

    public virtual Texture GetIconBg()
    {
        // Shards and normal parts use separate background arrays. Both are indexed by myRarity,
        // which must be in range.
        if(!isShard)
            return RandomEquipManager.singleTon.rarityIconBg[myRarity];
        else
            return RandomEquipManager.singleTon.rarityIconShardBg[myRarity];
    }

    public virtual Material GetIconBgMat()
    {
        if(!isShard)
            return RandomEquipManager.singleTon.rarityIconBgMat[myRarity];
        else
            return RandomEquipManager.singleTon.rarityIconShardBgMat[myRarity];
    }
    public virtual Material GetIconBgMatClip()
    {
        if(!isShard)
            return RandomEquipManager.singleTon.rarityIconBgMatForClip[myRarity];
        else
            return RandomEquipManager.singleTon.rarityIconShardBgMatForClip[myRarity];
    }

    public virtual string GetRarityString(bool bigup)
    {
        //baseType
        //rarity type evolutionLv upgradelv key
        //generate sorting - bigup means sort from bigger to smaller
        int numForOrder = myRarity * 10000;
        // The sort number is rarity * 10000 + evolution * 1000 + level, so the digits stay apart
        // only while level < 1000 and evolution < 10. Example: rarity 3, evolution 2 and level 45
        // give "032045", and with bigup 999999 - 32045 = 967954. The base key prefix groups each
        // base type together.
        numForOrder += evolutionLevel * 1000;
        numForOrder += myLevel;

        if (bigup)
            numForOrder = 999999 - numForOrder;

        return myBaseType.key + numForOrder.ToString("000000") + myAdvanceTypeKey;
    }

    public virtual void SetUnit(UnitData unit)
    {
        myUnit = unit;
    }

    public virtual List<EvolutionBuff> GetEBuff()
    {
        return eBuff;
    }

    /// <summary>
    /// Walks the type's full buff list, not the eBuff list built at init. Stages at or below
    /// evolutionLevel are green and later ones grey with their unlock stage. Null or keyless
    /// entries are skipped but still take an index, so the stage numbers match list positions.
    /// "{rval}" shows the amount times 100 as a percent, so 0.15 gives "15%".
    /// </summary>
    public virtual List<string> GetEBuffDisc(bool needDisc)
    {
        List<string> ans = new List<string>();
        List<EvolutionBuff> buffs = myAdvanceType.eBuff;
        string sw;
        if (buffs == null || buffs.Count == 0)
        { }
        else
        {
            for (int i = 0; i < buffs.Count; i++)
            {
                if (buffs[i] != null && !string.IsNullOrEmpty(buffs[i].key))
                {
                    if (evolutionLevel >= i)
                        sw = "[00ff00]";
                    else
                        sw = "[888888]";
                    sw += LocLang.GetLocString("EBuffName_" + buffs[i].key);
                    sw += "[-]";
                    if (needDisc)
                    {
                        if (evolutionLevel >= i)
                            sw += "[ffffff]—";
                        else
                            sw += "[888888]—（进化到{meow}阶解锁）".Replace("{meow}", "" + i);
                        sw += LocLang.GetLocString("EBuffDspt_" + buffs[i].key);
                        sw = sw.Replace("{val}", "" + buffs[i].amount).Replace("{rval}", "" + (buffs[i].amount * 100) + "%");
                        sw += "[-]";
                    }
                    ans.Add(sw);
                }
                else
                    if (needDisc)
                    {
                    }
            }
        }
        return ans;
    }

    public virtual string GetEquipInfoText()
    {
        return LocLang.GetLocString("PartDspt_" + myAdvanceType.key);
    }

    public virtual int GetExpToMax()
    {
        // Sums the per-level cost from myLevel up to one below the player's level, then subtracts
        // the current exp. Chassic uses floor(25r(ii-1)^(1+ii/500) + 100(r+2)), and r = 2 at ii =
        // 1 gives 400. Driver uses (r+1)*10*(ii-1)^2 + (r+1)*200, so rarity 1 going from level 3
        // to player level 5 costs 480 + 580 = 1060. Other base types add nothing, and a level at
        // or above the player's level returns -myExp.
        long exp = 0;
        for (float ii = myLevel; ii < PlayerData.singleTon.playerLevel; ii += 1)
        {
            float t_rarity = myRarity;
            if (myBaseType.key == "Chassic")
                exp = (long)(exp + Mathf.Floor(25f * t_rarity * Mathf.Pow(ii - 1, (1 + ii / 500f)) + 100 * (t_rarity + 2)));
            else if (myBaseType.key == "Driver")
                exp = (long)(exp + ((myRarity + 1) * 10 * (ii - 1) * (ii - 1) + (myRarity + 1) * 200));
        }
        exp -= myExp;
        return (int)exp;
    }
}
