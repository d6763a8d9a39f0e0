/*
 * Represents one side in a battle: its units, stat bonuses and, in RTS mode, a resource pool with
 * per-unit build timers. Start pre-assembles a prefab for each unit through GameManager and
 * records the valid ones. It then either places them all at once or, in RTS mode, leaves building
 * to Update. Update adds income, runs AILogic for sides not controlled by the player, and counts
 * down build timers, spawning copies. The static Player.i is the loop counter shared by Start,
 * Update and AILogic.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
[Serializable]
public class Player : MonoBehaviour {
    public bool playerSide = false;
    public int mySide;
    public bool controlByPlayer = false;
    public bool isNpcEnemy = false;
    public Color npcColor;
    public bool rtsMode = false;
    public int myFaction;
    public UnitData[] myUnits;
    public List<int> validUnitList = new List<int>();
    public GameObject myBase;
    public Base myBaseSpt;
    public UIFilledSprite myBaseHpBar;
    /// <summary>
    /// Kept as text: GetResource parses it on every read and SetResource writes the number back as
    /// a string.
    /// </summary>
    private string resource = "0";
    public float resourceCap = 9999;
    public float resourceIncome = 200;
    public float[] myUnitBuildTime;
    public float[] myUnitBuildProgress;
    public int[] myUnitBuildQueue;
    public int[] myUnitBuildCost;
    public Unit[] myUnitPrefab;
    public Unit[] myUnitForIcon;
    public Transform[] myUnitIconPos;
    public float targetResource = 0;
    public bool aiBuildingArmy = false;
    public int iWantToBuild = 0;
    public float bonusDamage = 1;
    public float bonusRange = 1;
    public float bonusSpeed = 1;
    public float bonusHP = 1;
    public float bonusBuildSpeed = 1;
    public float bonusBuildCost = 1;
    public float bonusFireRate = 1;
    [NonSerialized]
    public static int i = 0;
    /// <summary>
    /// Sets faction and units from friend data and scales bonusBuildSpeed; it must run before
    /// Start, which sizes the build arrays from myUnits.
    /// </summary>
    public virtual void IntiFromFriendData(FriendData fd, float buildSpeedMutiply) {
        this.myFaction = fd.faction;
        this.myUnits = PlayerData.ImportUnits(fd.unitData, null, 12).ToArray();
        this.bonusBuildSpeed *= buildSpeedMutiply;
    }
    /// <summary>
    /// Ally variant: this side gets a single unit built from the friend's support unit data.
    /// </summary>
    public virtual void IntiFromFriendDataAsAlly(FriendData fd) {
        this.myFaction = fd.faction;
        this.myUnits = new UnitData[1];
        this.myUnits[0] = new UnitData();
        this.myUnits[0].ImportUnitData(fd.supportUnitData, null);
    }
    /// <summary>
    /// Bonuses multiply: with a table bonus of 0.1 and additionAttack 0.05, bonusDamage is
    /// multiplied by 1.15. Any exception, such as pvpLevel beyond a table, is swallowed and the
    /// remaining bonuses are left unapplied.
    /// </summary>
    public virtual void GetPvpLevelBonus(int pvpLevel, float additionAttack, float additionHp, bool needAdd) {
        try {
            if (needAdd) {
                this.bonusDamage *= 1 + PlayerData.singleTon.playerUnitAttackBonusArry[pvpLevel] + additionAttack;
                this.bonusHP *= 1 + PlayerData.singleTon.playerUnitHpBonusArry[pvpLevel] + additionHp;
            } else {
                this.bonusDamage *= 1 + additionAttack;
                this.bonusHP *= 1 + additionHp;
            }
        } catch (Exception) {
        }
    }
    public virtual void Start() {
        this.myUnitBuildProgress = new float[this.myUnits.Length];
        this.myUnitBuildQueue = new int[this.myUnits.Length];
        this.myUnitPrefab = new Unit[this.myUnits.Length];
        // In RTS mode myUnitBuildTime is not reallocated, so it must already hold a preset time
        // for every unit.
        if (!this.rtsMode) this.myUnitBuildTime = new float[this.myUnits.Length];
        Player.i = 0
        ;
        while (Player.i < this.myUnits.Length) {
            this.myUnitPrefab[Player.i] = GameManager.singleTon.PreAssamblyUnit(this.myUnits[Player.i], this.myFaction, false);
            if (this.myUnitPrefab[Player.i]) {
                this.validUnitList.Add(Player.i);
                this.myUnitPrefab[Player.i].GetBonusFromPlayer(this);
                // In RTS mode the preset time is scaled, e.g. 15 s with bonusBuildSpeed 1.5
                // becomes 10 s. Otherwise the prefab's own buildTime is used.
                if (this.rtsMode) this.myUnitBuildTime[Player.i] = this.myUnitBuildTime[Player.i] / this.bonusBuildSpeed; else this.myUnitBuildTime[Player.i] = this.myUnitPrefab[Player.i].buildTime;
            }
            Player.i++;
        }
        // Outside RTS mode every prefab is placed at once, with null entries for invalid units
        // left in the array.
        if (!this.rtsMode) GameManager.singleTon.CreatUnitsToPoses(this.myUnitPrefab, this.playerSide, this.mySide);
    }
    public virtual void Update() {
        if (!this.rtsMode) return;
        if (GameManager.singleTon.arrangePhase) return;
        // Income is per second, e.g. 200 at a 0.05 s frame adds 10.
        this.SetResource(this.GetResource() + this.resourceIncome * Time.deltaTime);
        // Only player-controlled sides are capped at resourceCap.
        if (this.controlByPlayer && !(this.GetResource() <= this.resourceCap)) this.SetResource(this.resourceCap);
        if (!this.controlByPlayer) this.AILogic();
        Player.i = 0;
        // A unit's timer runs while it has time left or a queue. At zero a copy spawns, and a
        // queued build restarts the timer at the full build time plus 0.01.
        for (; Player.i < this.myUnits.Length; Player.i++) if (this.myUnitBuildProgress[Player.i] > 0 || this.myUnitBuildQueue[Player.i] > 0) {
            this.myUnitBuildProgress[Player.i] = this.myUnitBuildProgress[Player.i] - Time.deltaTime;
            if (!(this.myUnitBuildProgress[Player.i] > 0)) {
                this.BuildOutUnit(Player.i);
                if (this.myUnitBuildQueue[Player.i] > 0) {
                    this.myUnitBuildQueue[Player.i] = this.myUnitBuildQueue[Player.i] - 1;
                    this.myUnitBuildProgress[Player.i] = this.myUnitBuildTime[Player.i] + 0.01f;
                }
            }
        }
    }
    public virtual void BuildOutUnit(int index) {
        GameManager.singleTon.DupPreAssamblyUnit(this.myUnitPrefab[index], this.playerSide, this.mySide);
    }
    /// <summary>
    /// Returns the fraction of build time still left, e.g. 3 s of 12 gives 0.25, and returns 1 when
    /// the index has no build time or a time of 0.
    /// </summary>
    public virtual float GetBuildProgressRate(int index) {
        if (index >= this.myUnitBuildTime.Length || this.myUnitBuildTime[index] == 0) return 1; else return this.myUnitBuildProgress[index] / this.myUnitBuildTime[index];
    }
    /// <summary>
    /// Rejects invalid or unaffordable units and pays the cost. It then starts the timer if this
    /// unit is idle, or adds one to its queue.
    /// </summary>
    public virtual bool BuildUnit(int index) {
        if (index >= this.myUnits.Length || this.myUnits[index] == null || !this.myUnits[index].isValid) return false;
        if (this.GetResource() < this.myUnitBuildCost[index]) return false;
        this.SetResource(this.GetResource() - this.myUnitBuildCost[index]);
        if (this.myUnitBuildQueue[index] == 0 && !(this.myUnitBuildProgress[index] > 0)) this.myUnitBuildProgress[index] = this.myUnitBuildTime[index]; else this.myUnitBuildQueue[index] = this.myUnitBuildQueue[index] + 1;
        return true;
    }
    public virtual void AILogic() {
        // The AI saves toward a random target of 1000 to 5999; once that is reached, it clears the
        // target and buys random valid units.
        if (this.targetResource == 0) this.targetResource = UnityEngine.Random.Range(1000, 6000); else if (!(this.GetResource() < this.targetResource)) {
            this.targetResource = 0;
            if (!Array.Exists(this.myUnits, u => u != null && u.isValid)) return;
            while (true) {
                Player.i = UnityEngine.Random.Range(0, this.myUnits.Length);
                // This only ends when BuildUnit fails. The loop is skipped when no entry of myUnits is
                // valid.
                if (this.myUnits[Player.i] != null && this.myUnits[Player.i].isValid && !this.BuildUnit(Player.i)) return;
            }
        }
    }
    public virtual float GetResource() {
        return float.Parse(resource);
    }
    public virtual void SetResource(float res) {
        this.resource = string.Empty + res;
    }
    public virtual void Main() {
    }
}
