/*
 * Holds campaign and level data, reads level settings from hashtables, and tracks star progress
 * and what is playable. Each campaign's Inti stamps its key on its levels, then each level's Inti
 * links it to the level checked before it through LevelManager statics. Because of this, campaigns
 * should be initialised in play order before CheckPlayable runs. Progress goes out and comes back
 * as a "stars@phase" string joined by "{lv}". CheckPlayable adds up stars and income per campaign
 * and into LevelManager totals. The static i, tempStr and tempStrs fields are scratch space shared
 * by every instance.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// A campaign: an ordered list of levels plus counters that CheckPlayable rebuilds on each call.
/// </summary>
[Serializable()]
public class CampainData
{
    public string myKey;
    public string campainName;
    /// <summary>
    /// Position matters. ImportLevelProgress matches entries to levels by index, and SortLevel
    /// orders the list by LevelNum.
    /// </summary>
    public List<LevelData> myLevels = new List<LevelData>();
    public int thisCampIndex;
    public bool thisCampCanPlay;
    public bool thisCampComplete;
    /// <summary>
    /// Each non-elite level adds 3 to this total and its star count to thisCampCurProgress.
    /// </summary>
    public int thisCampTotalProgress;
    public int thisCampCurProgress;
    public int thisCampTotalMoneyIncome;
    public int thisCampTotalFuelIncome;
    public int thisCampCurMoneyIncome;
    public int thisCampCurFuelIncome;

    /// <summary>
    /// The campaign key has to be set on each level before its Inti runs, because LevelData.Inti
    /// compares keys to decide isLastLevelOfCamp for the level before it.
    /// </summary>
    public virtual void  Inti()
    {
        for (int i = 0; i < myLevels.Count; i++)
        {
            myLevels[i].myCampkey = myKey;
            myLevels[i].Inti();
        }
    }
    [NonSerialized]
    public static int i;
    [NonSerialized]
    public static string tempStr;
    /// <summary>
    /// Writes one "stars@phase" entry per level. For example, levels at 3 stars phase 1 and 1 star
    /// phase 0 give "3@1{lv}1@0". An empty level list gives an empty string.
    /// </summary>
    public virtual string ExportLevelProgress()
    {
        tempStr = string.Empty;
        for (int i = 0; i < myLevels.Count; i++)
        {
            if (i != 0)
                tempStr += "{lv}";
            tempStr += myLevels[i].thisLevelProgress + "@" + myLevels[i].thisLevelCurPhase;
        }
        return tempStr;
    }
    public virtual string GetCampName()
    {
        return GlobalFormulaForEquipSystem.GetACutFormString(campainName, "{l}", GlobalOption.langIndex);
    }
    [NonSerialized]
    public static string[] tempStrs;
    [NonSerialized]
    public static string[] tempStrs2;
    /// <summary>
    /// Reverses ExportLevelProgress. Only the first min(levels, entries) pairs are applied, so
    /// extra entries are ignored and levels beyond them keep their current progress. An empty
    /// string yields one empty entry, which int.Parse rejects with a FormatException.
    /// </summary>
    public virtual void ImportLevelProgress(string progress)
    {
        tempStrs = Regex.Split(progress, "{lv}", RegexOptions.IgnoreCase);
        for (i = 0; i < Mathf.Min(myLevels.Count, tempStrs.Length); i++)
        {
            tempStrs2 = Regex.Split(tempStrs[i], "@", RegexOptions.IgnoreCase);
            if (tempStrs2.Length == 0)
                myLevels[i].SetLevelProgress(0, 0);
            else
                if (tempStrs2.Length == 1)
                    myLevels[i].SetLevelProgress(int.Parse(tempStrs2[0]), 0);
                else
                    myLevels[i].SetLevelProgress(int.Parse(tempStrs2[0]), int.Parse(tempStrs2[1]));
        }
    }
    public virtual void ResetLevelProgress()
    {
        for (int i = 0; i < myLevels.Count; i++)
        {
            myLevels[i].SetLevelProgress(0, 0);
        }
    }
    /// <summary>
    /// Resets the aggregates and assumes the campaign is complete. Each level then adds its share
    /// and clears the flag if it has no stars. LevelManager's profit totals are only added to here,
    /// never reset.
    /// </summary>
    public virtual void CheckPlayable()
    {
        thisCampTotalProgress = 0;
        thisCampCurProgress = 0;
        thisCampTotalMoneyIncome = 0;
        thisCampTotalFuelIncome = 0;
        thisCampCurMoneyIncome = 0;
        thisCampCurFuelIncome = 0;
        thisCampComplete = true;
        for (int i = 0; i < myLevels.Count; i++)
        {
            myLevels[i].CheckPlayable(this);
        }
        if (MissionManager.singleTon)
        {
            // Complete means every non-elite level has at least one star. A campaign with no
            // non-elite levels counts as complete, and the equality below also holds at 0 == 0.
            if (thisCampComplete)
                MissionManager.singleTon.ReportMissionProgress(myKey + "_Occupy1", 1);
            // Total grows by 3 per non-elite level, so this equality means full stars on all of
            // them.
            if (thisCampCurProgress == thisCampTotalProgress)
                MissionManager.singleTon.ReportMissionProgress(myKey + "_Occupy3", 1);
        }
    }
    public virtual void SortLevel()
    {
        myLevels.Sort(SortLevelsByKey);
    }
    /// <summary>
    /// Ascending LevelNum. Levels with equal numbers keep no guaranteed order, because List.Sort is
    /// not stable.
    /// </summary>
    public virtual int SortLevelsByKey(LevelData a, LevelData b)
    {
        return a.LevelNum - b.LevelNum;
    }
    /// <summary>
    /// Appends to the caller's list without clearing it, so results from several campaigns build up
    /// in one list.
    /// </summary>
    public virtual void CheckDropContain(string str, List<LevelData> list)
    {
        for (i = 0; i < myLevels.Count; i++)
        {
            if (myLevels[i].CheckDropContain(str))
                list.Add(myLevels[i]);
        }
    }
}
/// <summary>
/// A raid campaign whose three levels come from server data, one per difficulty.
/// </summary>
[Serializable()]
public class RaidCampainData : CampainData
{
    public double openTime;
    public double closeTime;
    public bool alwaysCanPlay;
    public string raidInfo;

    /// <summary>
    /// Creates difficulties 1 to 3, and each level's levelIndex is this campaign's key. The levels
    /// are appended, so a second call leaves six levels.
    /// </summary>
    public virtual void IntiDataFromWeb(Hashtable hash)
    {
        for (i = 0; i < 3; i++)
        {
            RaidLevelData temp = new RaidLevelData();
            temp.IntiFromWebData(hash, i + 1, myKey);
            myLevels.Add(temp);
        }
    }

    /// <summary>
    /// Times are parsed as doubles. When both are zero the raid is always open. With fewer than two
    /// entries nothing changes, and a non-string entry becomes null, which makes double.Parse
    /// throw.
    /// </summary>
    public virtual void SetTime(UnityScript.Lang.Array ary)
    {
        if (ary.Count >= 2)
        {
            openTime = double.Parse(ary[0] as string);
            closeTime = double.Parse(ary[1] as string);
            if (openTime == 0 && closeTime == 0)
                alwaysCanPlay = true;
            else
                alwaysCanPlay = false;
        }
    }
    /// <summary>
    /// Sets the remaining battle count for each level by position, with entry i going to level i.
    /// </summary>
    public virtual void SetProgress(UnityScript.Lang.Array ary)
    {
        for (i = 0; i < Mathf.Min(ary.Count, myLevels.Count); i++)
        {
            myLevels[i].theLevelBattleCountsRemain = int.Parse(ary[i] as string);
        }
    }
    public virtual string GetInfo()
    {
        return GlobalFormulaForEquipSystem.GetACutFormString(raidInfo, "{l}", GlobalOption.langIndex);
    }
}
/// <summary>
/// A timed event campaign with entry text, an access value and a countdown.
/// </summary>
[Serializable()]
public class PvpeventCampainData : CampainData {

    public string eventInfo;
    /// <summary>
    /// TryParse leaves 0 when "access" is missing or not a number.
    /// </summary>
    public int accessSore;
    /// <summary>
    /// Countdown in seconds. TicTac lowers it by real frame time and stops it at zero.
    /// </summary>
    public float cd;
    [NonSerialized]
    public static string CSPlayable = "Ready{l}开启";

    public virtual void IntiDataFromWeb(Hashtable hash)
    {
        campainName = GlobalFormulaForEquipSystem.LangArrayToLangString(hash["name"] as UnityScript.Lang.Array, "{l}");
        eventInfo = GlobalFormulaForEquipSystem.LangArrayToLangString(hash["info"] as UnityScript.Lang.Array, "{l}");
        int.TryParse(hash["access"] as string, out accessSore);
    }
    public virtual string GetInfo()
    {
        return GlobalFormulaForEquipSystem.GetACutFormString(eventInfo, "{l}", GlobalOption.langIndex);
    }
    public virtual void TicTac()
    {
        cd -= Timer.deltaRealTime;
        if (cd < 0) 
        {
            cd = 0;
        }
    }
    /// <summary>
    /// Shows the "ready" text once the countdown reaches zero, and the formatted remaining time
    /// before that.
    /// </summary>
    public virtual string ReturnTime()
    {
        if (cd <= 0)
            return GlobalFormulaForEquipSystem.GetACutFormString(CSPlayable);
        else
            return GlobalFormulaForEquipSystem.floatToTime(cd);
    }
}
/// <summary>
/// One level: settings read from config, the enemy phases, rewards, and the player's stars, phase
/// and battle counts.
/// </summary>
[Serializable]
public class LevelData
{
    public string levelName;
    public string myCampkey;
    public string icon;
    public int LevelNum;
    public string levelIndex;
    public int levelLandType;
    public float levelLandLength;
    public DataDictionaryForRandomEquip myData;
    public string[] enemyDepolyString;
    public string[] enemyUnitString;
    public Hashtable[] enemyUnitHash;
    public Color enemyColor;
    public int lootLevel;
    public int lootCountMin;
    public int lootCountMax;
    public int lootRarityMin;
    public int lootRarityMax;
    public int beatXp;
    public int beatMoney;
    /// <summary>
    /// Slots 0 to 2 are filled from the three-element "money" and "exp1" arrays. beatMoney and
    /// beatXp copy slot 0.
    /// </summary>
    public int[] beatXps = new int[3];
    public int[] beatMoneys = new int[3];
    public int enemyUnitLevel;
    public float enemyBuildSpeedBonus;
    public float enemyAttackBonus;
    public float enemyRangeBonus;
    public float enemyHpBonus;
    public float enemySpeedBonus;
    public float[] enemyAttackBonuses;
    public float[] enemyHpBonuses;
    [NonSerialized]
    public static string lastValidEnemyString;

    public int levelEnergyCost;
    public int levelMoneyProfit;
    public int levelEnergyProfit;
    public int curLevelMoneyProfit;
    public int curLevelEnergyProfit;
    public bool isEliteLevel;
    public int thisLevelProgress;//stars
    public float thisLevelTotalPhase;
    /// <summary>
    /// Stored as a float but always set to whole phase numbers. For a level with three stars it
    /// equals thisLevelTotalPhase.
    /// </summary>
    public float thisLevelCurPhase;
    public int bossLevelLv;

    public int theLevelIndex;
    /// <summary>
    /// Set by Inti to the last non-elite level handled before this one, even when this level is
    /// elite. CheckPlayable unlocks this level once that one has a star.
    /// </summary>
    LevelData theLevelBeforeMe;
    LevelData theEliteLevelBeforeMe;
    public bool isLastLevelOfCamp;
    public bool theLevelPlayable;
    public bool theEliteLevelPlayable;
    public int theLevelBattleCounts;
    public int theLevelBattleCountsRemain;

    public string levelStory;
    public UnityScript.Lang.Array levelDrop;

    public LevelData()
    {
        beatXps = new int[3];
        beatMoneys = new int[3];
    }
    /// <summary>
    /// Gives the level the next global index and links it to the previous non-elite level. It marks
    /// that level as the last of its campaign when the campaign key changes, then registers this
    /// level by levelIndex, where a later duplicate key replaces an earlier one. For example, A and
    /// B in camp1 then C in camp2: B sets A's flag false and C sets B's flag true.
    /// </summary>
    public virtual void  Inti()
    {
        theLevelIndex = LevelManager.totalLevelIndex;
        LevelManager.totalLevelIndex++;
        theLevelBeforeMe = LevelManager.lastCheckedLevel;
        if (LevelManager.lastCheckedLevel != null)
            LevelManager.lastCheckedLevel.isLastLevelOfCamp = myCampkey != LevelManager.lastCheckedLevel.myCampkey;
        // Elite levels form their own chain through lastCheckedEliteLevel and are never used as
        // the regular predecessor.
        if (!isEliteLevel)
            LevelManager.lastCheckedLevel = this;
        else
        {
            theEliteLevelBeforeMe = LevelManager.lastCheckedEliteLevel;
            LevelManager.lastCheckedEliteLevel = this;
        }

        LevelManager.singleTon.myLevelDic[levelIndex] = this;

    }
    [NonSerialized]
    public static int i;
    [NonSerialized]
    public static string tempStr;
    [NonSerialized]
    public static string[] tempStrs;
    /// <summary>
    /// Reads a regular level from config. Required keys go through int.Parse or float.Parse and
    /// throw if missing. Optional keys are checked with Contains first.
    /// </summary>
    public virtual void IntiFormHash(Hashtable hash)
    {
        levelName = hash["name"] as string;
        levelLandType = int.Parse(hash["land"] as string);
        levelLandLength = float.Parse(hash["length"] as string);
        enemyUnitLevel = int.Parse(hash["level"] as string);
        enemyBuildSpeedBonus = 1;
        enemyRangeBonus = float.Parse(hash["range"] as string);
        enemySpeedBonus = float.Parse(hash["speed"] as string);
        // "attack" and "hp" are comma lists. The single bonus value is the first element.
        enemyAttackBonuses = GlobalFormulaForEquipSystem.StringToFloatArray(hash["attack"] as string, ",");
        enemyAttackBonus = enemyAttackBonuses[0];
        enemyHpBonuses = GlobalFormulaForEquipSystem.StringToFloatArray(hash["hp"] as string, ",");
        enemyHpBonus = enemyHpBonuses[0];
        icon = hash["icon"] as string;
        if (hash.Contains("coat"))
        {
            tempStr = hash["coat"] as string;
            tempStrs = Regex.Split(tempStr, ",", RegexOptions.IgnoreCase);
            // "coat" is "r,g,b,a". With fewer than four parts the colour is left unchanged, and a
            // part that fails to parse sets that channel to 0.
            if (tempStrs.Length >= 4)
            {
                float.TryParse(tempStrs[0], out enemyColor.r);
                float.TryParse(tempStrs[1], out enemyColor.g);
                float.TryParse(tempStrs[2], out enemyColor.b);
                float.TryParse(tempStrs[3], out enemyColor.a);
            }
        }
        thisLevelTotalPhase = 1;
        enemyDepolyString = new string[(int)thisLevelTotalPhase];
        // Commas become "{n}" so GetUnits can split on it. If a phase key is missing, it reuses
        // lastValidEnemyString, which is static and may come from an earlier phase or an earlier
        // level.
        for (i = 0; i < thisLevelTotalPhase; i++)
        {
            if (hash["enemy" + i] != null)
            {
                lastValidEnemyString = (hash["enemy" + i] as string).Replace(",", "{n}");
                enemyDepolyString[i] = lastValidEnemyString;
            }
            enemyDepolyString[i] = lastValidEnemyString;
        }
        levelEnergyCost = LevelManager.tg_sp_cost;
        if (hash.Contains("tax_money"))
            levelMoneyProfit = int.Parse(hash["tax_money"] as string);
        if (hash.Contains("tax_sp"))
            levelEnergyProfit = int.Parse(hash["tax_sp"] as string);
        if (hash.Contains("story"))
            levelStory = hash["story"] as string;
        if (hash.Contains("part"))
            levelDrop = hash["part"] as UnityScript.Lang.Array;
        if (hash.Contains("limit"))
            theLevelBattleCounts = int.Parse(hash["limit"] as string);
        else
            theLevelBattleCounts = 99;
        if (hash.Contains("money"))
        {
            // The "money" and "exp1" arrays must have at least three elements, or indexing throws.
            beatMoneys[0] = int.Parse((hash["money"] as UnityScript.Lang.Array)[0] as string);
            beatMoneys[1] = int.Parse((hash["money"] as UnityScript.Lang.Array)[1] as string);
            beatMoneys[2] = int.Parse((hash["money"] as UnityScript.Lang.Array)[2] as string);
            beatMoney = beatMoneys[0];
        }
        if (hash.Contains("exp1"))
        {
            beatXps[0] = int.Parse((hash["exp1"] as UnityScript.Lang.Array)[0] as string);
            beatXps[1] = int.Parse((hash["exp1"] as UnityScript.Lang.Array)[1] as string);
            beatXps[2] = int.Parse((hash["exp1"] as UnityScript.Lang.Array)[2] as string);
            beatXp = beatXps[0];
        }
        // The presence of the key alone makes the level elite. Its value is never read.
        if (hash.Contains("elite"))
            isEliteLevel = true;
        theLevelBattleCountsRemain = theLevelBattleCounts;
    }
    /// <summary>
    /// Reads an event level. The single attack and hp values are copied into three-slot arrays, and
    /// the phase count comes from "phase", defaulting to 1. For example, phase=3 reads enemy0,
    /// enemy1 and enemy2.
    /// </summary>
    public virtual void IntiAsEvent(Hashtable hash)
    {
        levelName = GlobalFormulaForEquipSystem.LangArrayToLangString(hash["name"] as UnityScript.Lang.Array, "{l}");
        levelLandType = int.Parse(hash["land"] as string);
        levelLandLength = float.Parse(hash["length"] as string);
        enemyUnitLevel = int.Parse(hash["level"] as string);
        enemyBuildSpeedBonus = 1;
        enemyAttackBonus = float.Parse(hash["attack"] as string);
        enemyRangeBonus = float.Parse(hash["range"] as string);
        enemyHpBonus = float.Parse(hash["hp"] as string);
        enemySpeedBonus = float.Parse(hash["speed"] as string);
        enemyAttackBonuses = new float[] { enemyAttackBonus, enemyAttackBonus, enemyAttackBonus };
        enemyHpBonuses = new float[] { enemyHpBonus, enemyHpBonus, enemyHpBonus };
        bossLevelLv = int.Parse(hash["lv"] as string);
        if (hash.Contains("phase"))
            thisLevelTotalPhase = int.Parse(hash["phase"] as string);
        else
            thisLevelTotalPhase = 1;
        enemyDepolyString = new string[(int)thisLevelTotalPhase];
        for (i = 0; i < thisLevelTotalPhase; i++)
        {
            if (hash["enemy" + i] != null)
            {
                lastValidEnemyString = (hash["enemy" + i] as string).Replace(",", "{n}");
                enemyDepolyString[i] = lastValidEnemyString;
            }
            enemyDepolyString[i] = lastValidEnemyString;
        }
        levelEnergyCost = LevelManager.eventCost;
    }

    /// <summary>
    /// Clamps stars to 0 to 3 and the phase to 0 to total, then sets profit as a share of the full
    /// value. Division happens before multiplication: with 100, one star gives 33, two give 66 and
    /// three give 100.
    /// </summary>
    public virtual void SetLevelProgress(int prog, int phase)
    {
        if (prog > 3)
            prog = 3;
        if (prog < 0)
            prog = 0;
        if (phase > thisLevelTotalPhase)
            phase = (int)thisLevelTotalPhase;
        if (phase < 0)
            phase = 0;
        thisLevelProgress = prog;
        thisLevelCurPhase = phase;
        if (prog == 0)
        {
            curLevelMoneyProfit = 0;
            curLevelEnergyProfit = 0;
        }
        else if (prog == 1)
        {
            curLevelMoneyProfit = levelMoneyProfit / 3;
            curLevelEnergyProfit = levelEnergyProfit / 3;
        }
        else if (prog == 2)
        {
            curLevelMoneyProfit = levelMoneyProfit / 3 * 2;
            curLevelEnergyProfit = levelEnergyProfit / 3 * 2;
        }
        else if (prog == 3)
        {
            curLevelMoneyProfit = levelMoneyProfit;
            curLevelEnergyProfit = levelEnergyProfit;
        }
    }
    /// <summary>
    /// Applies server progress with the same profit table but no clamping. A star value outside 0
    /// to 3 leaves the profits as they were.
    /// </summary>
    public virtual void SetLevelProgressWithWenData(Hashtable hash)
    {
        UnityScript.Lang.Array ary = hash["step"] as UnityScript.Lang.Array;
        thisLevelProgress = int.Parse(ary[0] as string);
        thisLevelCurPhase = int.Parse(ary[1] as string);
        if (thisLevelProgress == 0)
        {
            curLevelMoneyProfit = 0;
            curLevelEnergyProfit = 0;
        }
        else if (thisLevelProgress == 1)
        {
            curLevelMoneyProfit = levelMoneyProfit / 3;
            curLevelEnergyProfit = levelEnergyProfit / 3;
        }
        else if (thisLevelProgress == 2)
        {
            curLevelMoneyProfit = levelMoneyProfit / 3 * 2;
            curLevelEnergyProfit = levelEnergyProfit / 3 * 2;
        }
        else if (thisLevelProgress == 3)
        {
            curLevelMoneyProfit = levelMoneyProfit;
            curLevelEnergyProfit = levelEnergyProfit;
        }
        UnityScript.Lang.Array ary2 = hash["daily"] as UnityScript.Lang.Array;
        // "daily" is [battles used, date]. Used battles are subtracted only when the date matches
        // the server's current time string, otherwise the full limit is restored. If "daily" is
        // missing, ary2 is null and reading Count throws.
        if (ary2.Count >= 2 && ary2[1] as string == Timer.singleTon.serverTimeStr)
            theLevelBattleCountsRemain = theLevelBattleCounts - int.Parse(ary2[0] as string);
        else
            theLevelBattleCountsRemain = theLevelBattleCounts;
    }

    /// <summary>
    /// Moves to the next phase. Finishing the last phase gives a star and resets the phase to 0,
    /// and the third star pins the phase at total. For example, with total 1: (0 stars, phase 0)
    /// becomes (1, 0).
    /// </summary>
    public virtual void BeatAPhase()
    {
        if (thisLevelProgress >= 3)
            return;
        thisLevelCurPhase += 1;
        if (thisLevelCurPhase >= thisLevelTotalPhase)
        {

            if (thisLevelProgress >= 3)
            {
                thisLevelProgress = 3;
                thisLevelCurPhase = (int)thisLevelTotalPhase;
            }
            else
            {
                thisLevelProgress++;
                if (thisLevelProgress == 3)
                    thisLevelCurPhase = (int)thisLevelTotalPhase;
                else
                    thisLevelCurPhase = 0;
            }
        }
        // Each call reports every mission tier at or below the current star count, so lower tiers
        // are reported again on later wins.
        if (thisLevelProgress >= 3)
        {
            MissionManager.singleTon.ReportMissionProgress(levelIndex + "_1", 1);
            MissionManager.singleTon.ReportMissionProgress(levelIndex + "_2", 1);
            MissionManager.singleTon.ReportMissionProgress(levelIndex + "_3", 1);
        }
        else if (thisLevelProgress >= 2)
        {
            MissionManager.singleTon.ReportMissionProgress(levelIndex + "_1", 1);
            MissionManager.singleTon.ReportMissionProgress(levelIndex + "_2", 1);
        }
        else if (thisLevelProgress >= 1)
            MissionManager.singleTon.ReportMissionProgress(levelIndex + "_1", 1);

        // Runs the values back through SetLevelProgress so the clamping and profit shares are
        // recomputed.
        SetLevelProgress(thisLevelProgress, (int)thisLevelCurPhase);
    }
    /// <summary>
    /// Every call uses up one battle. Stars only rise, never fall, and a rise resets the phase to
    /// 0.
    /// </summary>
    public virtual void SetStar(int star)
    {
        theLevelBattleCountsRemain--;
        if (star > thisLevelProgress)
            SetLevelProgress(star, 0);
    }

    public virtual void GetUnits()
    {
        string str = null;
        // Once the phase index is past the array, as with three stars where phase equals total, a
        // random phase's list is picked. Random.Range excludes the upper bound.
        if (thisLevelCurPhase >= enemyDepolyString.Length)
            str = enemyDepolyString[UnityEngine.Random.Range(0, enemyDepolyString.Length)];
        else
            str = enemyDepolyString[(int)thisLevelCurPhase];

        enemyUnitString = Regex.Split(str, "{n}", RegexOptions.IgnoreCase);

        enemyUnitHash = new Hashtable[enemyUnitString.Length];
        // Empty names and unknown units leave null slots in enemyUnitHash, so code that reads it
        // must skip nulls.
        for (i = 0; i < enemyUnitString.Length; i++)
        {
            if (string.IsNullOrEmpty(enemyUnitString[i]))
            {
                continue;
            }
            if (!LevelManager.singleTon.unitPrefabData.ContainsKey(enemyUnitString[i]))
                Debug.Log("【no enemy data】" + enemyUnitString[i]);
            else
                enemyUnitHash[i] = LevelManager.singleTon.unitPrefabData[enemyUnitString[i]];
        }
    }
    public virtual string GetLevelName()
    {
        return GlobalFormulaForEquipSystem.GetACutFormString(levelName, "{l}", GlobalOption.langIndex);
    }

    /// <summary>
    /// Non-elite levels add their profits to the global and campaign totals. An elite level unlocks
    /// when the elite level before it has a star or there is none. thisCampCanPlay and
    /// theEliteLevelPlayable are only ever set true here.
    /// </summary>
    public virtual void CheckPlayable(CampainData camp)
    {
        if (!isEliteLevel)
        {
            LevelManager.singleTon.totalMoneyProfitRate += curLevelMoneyProfit;
            LevelManager.singleTon.totalEnergyProfitRate += curLevelEnergyProfit;
            camp.thisCampTotalProgress += 3;
            camp.thisCampCurProgress += thisLevelProgress;
            camp.thisCampTotalMoneyIncome += levelMoneyProfit;
            camp.thisCampCurMoneyIncome += curLevelMoneyProfit;
            camp.thisCampTotalFuelIncome += levelEnergyProfit;
            camp.thisCampCurFuelIncome += curLevelEnergyProfit;
            if (thisLevelProgress == 0)
                camp.thisCampComplete = false;
        }
        else
        {
            if (theEliteLevelBeforeMe == null || theEliteLevelBeforeMe.thisLevelProgress != 0)
                theEliteLevelPlayable = true;
        }

        // The first level in the chain is always playable. Any other level needs a star on its
        // predecessor.
        if (theLevelBeforeMe == null)
        {
            theLevelPlayable = true;
            camp.thisCampCanPlay = true;
        }
        else if (theLevelBeforeMe.thisLevelProgress != 0)
        {
            theLevelPlayable = true;
            camp.thisCampCanPlay = true;
        }
        else
            theLevelPlayable = false;
    }
    /// <summary>
    /// Substring match against each drop entry. With no drop list the result is false. An entry
    /// that is not a string becomes null, and calling Contains on it throws.
    /// </summary>
    public virtual bool CheckDropContain(string str)
    {
        if (levelDrop != null)
        {
            for (i = 0; i < levelDrop.length; i++)
            {
                if ((levelDrop[i] as string).Contains(str))
                    return true;
            }
        }
        return false;
    }
}
/// <summary>
/// One difficulty of a raid. Keys carry the difficulty as a suffix, so diff 2 reads "attack2",
/// "hp2", "enemy2" and "sp_cost2". Every raid level uses a single phase.
/// </summary>
[Serializable()]
public class RaidLevelData : LevelData
{
    public int myDiff;
    [NonSerialized]
    public static string CSDiffEasy = " Easy{l}初级";
    [NonSerialized]
    public static string CSDiffNoraml = " Mormal{l}中级";
    [NonSerialized]
    public static string CSDiffHard = " Hard{l}高级";

    public virtual void IntiFromWebData(Hashtable hash, int diff, string myIndex)
    {
        myDiff = diff;
        levelIndex = myIndex;
        // "name" may be a language array or a plain string. If the key is missing, GetType throws
        // on null.
        if (hash["name"].GetType() == typeof(UnityScript.Lang.Array))
            levelName = GlobalFormulaForEquipSystem.LangArrayToLangString(hash["name"] as UnityScript.Lang.Array, "{l}");
        else
            levelName = hash["name"] as string;
        levelLandType = int.Parse(hash["land"] as string);
        levelLandLength = float.Parse(hash["length"] as string);
        enemyBuildSpeedBonus = 1;
        enemyAttackBonus = float.Parse(hash["attack" + (diff)] as string);
        enemyRangeBonus = float.Parse(hash["range" + (diff)] as string);
        enemyHpBonus = float.Parse(hash["hp" + (diff)] as string);
        enemySpeedBonus = float.Parse(hash["speed" + (diff)] as string);
        enemyAttackBonuses = new float[3];
        enemyHpBonuses = new float[3];
        enemyAttackBonuses[0] = enemyAttackBonus;
        enemyAttackBonuses[1] = enemyAttackBonus;
        enemyAttackBonuses[2] = enemyAttackBonus;
        enemyHpBonuses[0] = enemyHpBonus;
        enemyHpBonuses[1] = enemyHpBonus;
        enemyHpBonuses[2] = enemyHpBonus;

        thisLevelTotalPhase = 1;
        this.enemyDepolyString = new string[(int)thisLevelTotalPhase];
        this.enemyDepolyString[0] = (hash["enemy" + (diff)] as string).Replace(",", "{n}");
        levelEnergyCost = int.Parse(hash["sp_cost" + (diff)] as string);

    }
    /// <summary>
    /// Empty on purpose, so a raid win does not add stars or report missions.
    /// </summary>
    public override void BeatAPhase()
    {
    }
}
/// <summary>
/// One dialogue line for a level: the speaker's avatar, name, side and text.
/// </summary>
[Serializable()]
public class LevelBSData
{
    public string levelId;
    public string bsAvatar;
    public string bsName;
    public string bsContent;
    public bool left;
    /// <summary>
    /// Splits a tab-separated line into id, avatar, name, side and text. "l" puts the speaker on
    /// the left and anything else on the right. Lines with fewer than five fields change nothing,
    /// and extra fields are ignored.
    /// </summary>
    public virtual void Inti(string content)
    {
        string[] line = Regex.Split(content, "\t", RegexOptions.IgnoreCase);
        if (line.Length >= 5)
        {
            levelId = line[0];
            bsAvatar = line[1];
            bsName = line[2];
            if (line[3] == "l")
                left = true;
            else
                left = false;
            bsContent = line[4];
        }
    }
}
