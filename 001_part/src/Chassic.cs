/*
 * Holds a unit's chassis: stats read from an equipment instance, an array of turret slots, track
 * marks and the drive animation driven every frame. IntiForDisplay sets myMaxHP from the equipment
 * props and scales it by turret vulnerability. SetUnitAsHero and GetBonusFromPlayer multiply the
 * current value and refill HP, so their result depends on running after it. HP is kept as text
 * through SetHp and GetHp, and the scoring, explosion and time estimates read it back through
 * GetHp. Most loops skip slots whose turretSpt is null, which is how a knocked-out turret shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Object=UnityEngine.Object;

[Serializable]
public class Chassic : MonoBehaviour
{
    public Transform myTF;
    public Unit myUnit;
    public TurretData[] myTurrets;
    /// <summary>
    /// Live turret count: IntiForDisplay adds one per live slot to the value it already holds,
    /// CheckWeaponExplode subtracts one per knockout and AllWeaponsRepaired adds one per restored
    /// slot.
    /// </summary>
    public float curTurretCount;
    public PropAddDic myBuff;
    public bool iAmBoss;
    public bool needAHelper;
    public float myMaxHP;
    /// <summary>
    /// The HP prop without buffs, used to express remaining HP on a common scale in
    /// CountRemainHpAndAttack.
    /// </summary>
    public float myStandardMaxHP;
    /// <summary>
    /// Written only through SetHp and read through GetHp, which parses it back to a float.
    /// </summary>
    public string myHP = "0";
    public float myArmor;
    public float mySpeed;
    public float myRotateSpeed;
    public float myMinRange;
    public float myMaxRange;
    public float myMass = 1;
    public float myRadius = 0.5f;
    public float myIconSizeRate = 1;
    public Transform[] mySubCollider;
    public int myTrackSound;
    public EquipInstance myInti;
    public Texture[] myTextures;
    public Texture[] myMaskTexture;
    public bool staticTurret;
    public ShadowCreater[] myShadowSpt;
    public TrailData[] myTrails;
    public Transform mySmoke;
    public Animation myAni;
    /// <summary>
    /// Slot 0 holds the clip played while animationPlaying, whose speed follows engine rate; slot 1
    /// is the clip cross-faded to when it stops; both are filled in Start from myAniName.
    /// </summary>
    public AnimationState[] myAniClip = new AnimationState[2];
    public string[] myAniName;
    public bool animationPlaying = true;
    public bool animationNeedplaying;
    public float myAniBasicSpeed = 1.5f;
    public float buildTime;
    public int buildCost;
    public bool isSmallChassic;
    public bool isFortress;
    /// <summary>
    /// Shared scratch values: each method resets i before its own loop and overwrites foo and foo2.
    /// </summary>
    private int i;
    private float foo;
    private float foo2;
    private Transform tempTF;
    /// <summary>
    /// Static, so one scratch vector serves every chassis.
    /// </summary>
    [NonSerialized]
    public static Vector3 tempVector3;

    public virtual void Awake()
    {
        if (!myTF) myTF = transform;
    }

    public virtual IEnumerator Start()
    {
        // Waits out the arrange phase, then seeds each trail's lastPos and lastDir from its
        // transform so the first Update measures distance from the current spot; the for's step
        // sets lastDir before advancing i.
        if ((bool)GameManager.singleTon) while (GameManager.singleTon.arrangePhase) yield return null;
        i = 0;
        for (; i < myTrails.Length; myTrails[i].lastDir = myTrails[i].pos.eulerAngles, i++)
            myTrails[i].lastPos = myTrails[i].pos.position;
        if ((bool)myAni)
        {
            myAniClip[0] = myAni[myAniName[0]];
            myAniClip[1] = myAni[myAniName[1]];
        }
    }

    public virtual void Update()
    {
        // Nothing moves or animates during the arrange phase.
        if ((bool)GameManager.singleTon && GameManager.singleTon.arrangePhase) return;
        if (GlobalOption.graphicLevel > 0)
        {
            i = 0;
            while (i < myTrails.Length)
            {
                // Distance the trail point has moved since the last mark.
                foo = (myTrails[i].pos.position - myTrails[i].lastPos).magnitude;
                // A jump of more than 3 units resets the trail start instead of laying marks
                // across the gap.
                if (foo <= 3)
                {
                    // Unwraps the last yaw so the Lerp below turns the short way: with last 350
                    // and current 10, 350-10-360 gives 20, less than 340, so last becomes -10 and
                    // the blend goes through 0 instead of 180.
                    if (Mathf.Abs((myTrails[i].lastDir.y - myTrails[i].pos.eulerAngles.y + 360)) <
                        Mathf.Abs((myTrails[i].lastDir.y - myTrails[i].pos.eulerAngles.y)))
                        myTrails[i].lastDir.y = myTrails[i].lastDir.y + 360;
                    else if (Mathf.Abs((myTrails[i].lastDir.y - myTrails[i].pos.eulerAngles.y - 360)) <
                             Mathf.Abs((myTrails[i].lastDir.y - myTrails[i].pos.eulerAngles.y)))
                        myTrails[i].lastDir.y = myTrails[i].lastDir.y - 360;
                    // Each pass moves lastPos by span/foo of the remaining distance, which is
                    // exactly span units, then blends lastDir by the same fraction, lays a mark
                    // and subtracts span. With foo 1.3 and span 0.5, marks go down at 0.5 and 1.0,
                    // and the 0.3 left over carries into the next frame because lastPos stays
                    // behind.
                    for (; foo > myTrails[i].span; myTrails[i].lastDir = Vector3.Lerp(myTrails[i].lastDir, myTrails[i].pos.eulerAngles, myTrails[i].span / foo), GameManager.singleTon.CallTankTrail(myTrails[i].lastPos, myTrails[i].lastDir, myTrails[i].size), foo -= myTrails[i].span)
                        myTrails[i].lastPos = Vector3.Lerp(myTrails[i].lastPos, myTrails[i].pos.position, myTrails[i].span / foo);
                }
                else
                {
                    myTrails[i].lastPos = myTrails[i].pos.position;
                    myTrails[i].lastDir = myTrails[i].pos.eulerAngles;
                }
                i++;
            }
        }
        if ((bool)myAni)
        {
            // Drive clip speed follows the unit's engine rate times the base speed.
            if (animationPlaying) myAniClip[0].speed = myUnit.myEngineRate * myAniBasicSpeed;
            // Cross-fades only when the wanted state changes, then records it so the fade is not
            // restarted each frame.
            if (animationPlaying != animationNeedplaying)
            {
                if (animationNeedplaying) myAni.CrossFade(myAniName[0]);
                else myAni.CrossFade(myAniName[1]);
                animationPlaying = animationNeedplaying;
            }
        }
    }

    //作战评分
    public virtual float CountTotalDps()
    {
        // Sums only the turrets' battle rank and ignores chassis HP.
        foo = 0;
        i = 0;
        for (; i < myTurrets.Length; i++)
        {
            if (!(bool)myTurrets[i].turretSpt)
            {
                continue;
            }
            foo += myTurrets[i].turretSpt.CountRemainBattleRank();
        }
        return foo;

    }

    public virtual float CountRemainBattleRank()
    {
        // Rank is HP times the summed turret ranks, floored at 0; HP 200 with turret ranks 3 and 2
        // gives 1000, and no live turrets gives 0.
        foo = GetHp();
        foo2 = 0;
        i = 0;
        for (; i < myTurrets.Length; i++)
        {
            if (!(bool)myTurrets[i].turretSpt)
            {
                continue;
            }
            foo2 += myTurrets[i].turretSpt.CountRemainBattleRank();
        }
        return Mathf.Max(0, foo * foo2);

    }

    public virtual Vector2 CountRemainHpAndAttack()
    {
        Vector2 result;
        result = new Vector2();
        // y is the remaining HP fraction on the standard scale: 50 of 200 with standard 150 gives
        // 37.5; x sums the live turrets' values.
        result.y = GetHp() / myMaxHP;
        result.y = result.y * myStandardMaxHP;
        i = 0;
        for (; i < myTurrets.Length; i++)
        {
            if (!(bool)myTurrets[i].turretSpt)
            {
                continue;
            }
            result.x = result.x + myTurrets[i].turretSpt.CountRemainHpAndAttack();
        }
        return result;
    }

    public virtual Vector2 CountDamageDealBeforeDead(float prepareTime, float bossDps)
    {
        Vector2 r;
        r = new Vector2();
        // Adds the chassis's survival time, at least 2 seconds, to prepareTime and caps it at the
        // total boss time. Prepare 3, HP 100 and boss DPS 20 give 8. x returns that time and y the
        // turrets' damage within it.
        prepareTime += Mathf.Max(2f, GetHp() / bossDps);
        if (prepareTime > GameManager.totalBossTime) prepareTime = GameManager.totalBossTime;
        i = 0;
        for (; i < myTurrets.Length; i++)
        {
            if (!(bool)myTurrets[i].turretSpt)
            {
                continue;
            }
            r.y = r.y + myTurrets[i].turretSpt.CountDamageDealBeforeDead(prepareTime);
        }
        r.x = prepareTime;
        return r;
    }

    public virtual void IntiForDisplay(bool forDisplay, PropAddDic buff)
    {
        myBuff = buff;
        // Combat stats take the buff; build time and cost are read without it.
        myMaxHP = myInti.GetProp("HP", buff);
        myStandardMaxHP = myInti.GetPropStandard("HP");
        myArmor = myInti.GetProp("Armor", buff);
        mySpeed = myInti.GetProp("Speed", buff);
        myRotateSpeed = myInti.GetProp("C_RotateSpeed", buff);
        buildTime = myInti.GetProp("BuildTime");
        buildCost = (int)myInti.GetProp("BuildCost");
        // Starting min at 999 and max at 0 lets the first live turret set both; with no live
        // turrets they stay 999 and 0.
        myMinRange = 999;
        myMaxRange = 0;
        int j;
        j = 0;
        for (; j < myTurrets.Length; j++)
        {
            if (!(bool)myTurrets[j].turretSpt)
            {
                continue;
            }
            // A turret that cannot rotate relies on the chassis turning, which
            // OrderAllWeaponToFire checks with FaceToward.
            if (myTurrets[j].turretSpt.myRotateSpeed == 0) staticTurret = true;
            if (myMinRange > myTurrets[j].turretSpt.myRange) myMinRange = myTurrets[j].turretSpt.myRange;
            if (myMaxRange < myTurrets[j].turretSpt.myRange) myMaxRange = myTurrets[j].turretSpt.myRange;
            // Each live turret's vulnerability shrinks max HP: two turrets at 0.1 turn 200 into
            // 162. HP is refilled to the new value inside the loop, so with no live turrets HP is
            // not set here.
            myMaxHP *= 1f - myTurrets[j].turretSpt.myVulnerability;
            SetHp(myMaxHP);
        }
        j = 0;
        for (; j < myShadowSpt.Length; j++)
        {
            // Shadows take the first mask texture and the unit's colour; without a unit they use
            // the "c1" colour from PlayerData for a market icon.
            if (myMaskTexture.Length > 0) myShadowSpt[j].myRenderMask = myMaskTexture[0];
            if ((bool)myUnit)
                if (forDisplay) myShadowSpt[j].IntiForDisplay(myUnit.myUnitData.GetColor());
                else myShadowSpt[j].Inti(myUnit.myUnitData.GetColor());
            else myShadowSpt[j].IntiForMarketIcon(PlayerData.singleTon.ColorDic["c1"].color);
        }
        j = 0;
        for (; j < myTurrets.Length; j++)
            if ((bool)myTurrets[j].turretSpt) curTurretCount += 1;
        // A display copy loses its sub colliders and collider, and disabling this component stops
        // Update.
        if (forDisplay)
        {
            j = 0;
            for (; j < mySubCollider.Length; j++) Destroy(mySubCollider[j].gameObject);
            Destroy(collider);
            enabled = false;
        }
    }

    public virtual void SetUnitAsHero()
    {
        // Hero: double max HP refilled to full, 1.8 times speed, and 1.5 times animation and turn
        // speed.
        myMaxHP *= 2;
        SetHp(myMaxHP);
        mySpeed *= 1.8f;
        myAniBasicSpeed *= 1.5f;
        myRotateSpeed *= 1.5f;
    }

    public virtual void GetBonusFromPlayer(Player myPlayer)
    {
        // Turrets take the player's bonuses first; then the chassis scales HP, speed and both
        // ranges, refilling HP to the new max.
        i = 0;
        for (; i < myTurrets.Length; i++)
        {
            if (!(bool)myTurrets[i].turretSpt)
            {
                continue;
            }
            myTurrets[i].turretSpt.GetBonusFromPlayer(myPlayer);
        }
        myMaxHP *= myPlayer.bonusHP;
        SetHp(myMaxHP);
        mySpeed *= myPlayer.bonusSpeed;
        myMinRange *= myPlayer.bonusRange;
        myMaxRange *= myPlayer.bonusRange;
    }

    public virtual void OrderAllWeaponToFire(float curRange, float curMissileRange)
    {
        // Per live turret: a fortress unit fires FortressShot. A missile-blocking turret goes
        // after the missile target if its range reaches curMissileRange, unless the main target is
        // the forced enemy within its range. Otherwise it needs a target, and a static turret
        // fires only if the chassis already faces it.
        i = 0;
        for (; i < myTurrets.Length; i++)
        {
            if (!(bool)myTurrets[i].turretSpt)
            {
                continue;
            }
            if (myUnit.isFortress)
            {
                myTurrets[i].turretSpt.FortressShot(null, null, Vector3.zero);
                continue;
            }
            if (((bool)myUnit.myMissileTarget && myTurrets[i].turretSpt.blockMissile) && (!((bool)myUnit.myTarget && myUnit.myTarget == GameManager.singleTon.forceEnemyUnit && myTurrets[i].turretSpt.myRange >= curRange) && myTurrets[i].turretSpt.myRange >= curMissileRange))
            {
                if (myTurrets[i].turretSpt.FaceToward(myUnit.myMissileTarget.myTF.position))
                    myTurrets[i].turretSpt.ShootMissile(myUnit.myMissileTarget);
                continue;
            }
            if (!((bool)myUnit.myTarget)) continue;
            if (myTurrets[i].turretSpt.myRotateSpeed == 0)
            {
                // onlyCheck is true here, so the chassis is not turned; the shot waits until
                // movement lines it up.
                if (FaceToward(myUnit.myTargetNearestPos, true))
                    myTurrets[i].turretSpt.ShootEnemy(myUnit.myTarget, myUnit.myTargetNearestPos, curRange);
                continue;
            }
            if (myTurrets[i].turretSpt.FaceToward(myUnit.myTargetNearestPos))
                myTurrets[i].turretSpt.ShootEnemy(myUnit.myTarget, myUnit.myTargetNearestPos, curRange);
        }
    }

    public virtual bool FaceToward(Vector3 pos, bool onlyCheck)
    {
        // Flattens the point to chassis height so only yaw is measured.
        pos.y = myTF.position.y;
        tempVector3 = pos - myTF.position;
        foo = Vector3.Angle(myTF.forward, tempVector3);
        tempVector3 = myTF.InverseTransformPoint(pos);
        if (!onlyCheck)
        {
            // Negative local x means the point is to the left, so the turn is negative. The step
            // is capped by the remaining angle to avoid overshoot: at 90 degrees per second and
            // 0.02 s, the step is 1.8, but 1 degree left turns 1.
            if (tempVector3.x <= 0)
                myTF.Rotate(new Vector3(0, Mathf.Min(myRotateSpeed * Time.deltaTime, foo), 0) * (-1));
            else
                myTF.Rotate(new Vector3(0, Mathf.Min(myRotateSpeed * Time.deltaTime, foo), 0));
        }
        // Facing counts when the unit vectors differ by under 0.05, about 2.9 degrees.
        return ((myTF.forward - (pos - myTF.position).normalized).magnitude < 0.05f);
    }


    public virtual void ApplyColor(Color color)
    {
        i = 0;
        for (; i < myShadowSpt.Length; i++) myShadowSpt[i].ApplyColor(color);
        i = 0;
        for (; i < myTurrets.Length; i++)
            if ((bool)myTurrets[i].turretSpt) myTurrets[i].turretSpt.ApplyColor(color);
    }

    public virtual void CheckWeaponExplode()
    {
        // Fortresses never lose weapons this way. Damage past 60% maps to f from 0 to 1 at 100%,
        // and the target count blends from all slots at f 0 to one slot at f 1. The roll rate is
        // the live count minus that target. With 4 live slots at 20% HP, f is 0.5, the target 2.5
        // and the rate 1.5, so the first live slot is knocked out.
        if (isFortress) return;
        foo = 1f - GetHp() / myMaxHP;
        foo = Mathf.Max(0f, (foo - 0.6f) * 2.5f);
        foo = foo * 1f + (1f - foo) * (float)myTurrets.Length;
        foo = curTurretCount - foo;
        i = 0;
        for (; i < myTurrets.Length; i++)
            if (myTurrets[i].FakeExplo(foo))
            {
                curTurretCount -= 1;
                break;
            }
    }

    public virtual void AllWeaponExplode()
    {
        i = 0;
        for (; i < myTurrets.Length; i++)
            if ((bool)myTurrets[i].turretSpt)
            {
                // Each live turret gets two explosions and a wreck effect at random yaw, parented
                // to the unit, before its object is destroyed.
                GameManager.singleTon.CallExplo(0, myTurrets[i].turretPos.position + new Vector3(0, 1f, 0), 2.5f);
                GameManager.singleTon.CallExplo(4, myTurrets[i].turretPos.position + new Vector3(0, -5f, 0), 1f, 5);
                tempTF = GameManager.singleTon.CreatTurretExplo();
                float angleY = UnityEngine.Random.Range(0, 360f);
                Vector3 angles = tempTF.localEulerAngles;
                angles.y = angleY;
                tempTF.localEulerAngles = angles;
                tempTF.position = myTurrets[i].turretPos.position;
                tempTF.parent = myUnit.myTF;
                Destroy(myTurrets[i].turretPos.gameObject);
            }
    }

    public virtual void AllWeaponsRepaired()
    {
        i = 0;
        // Restores slots knocked out by FakeExplo and counts each back in.
        for (; i < myTurrets.Length; i++)
            if (myTurrets[i].Repaired()) curTurretCount += 1;
    }

    public virtual void CheckSucide()
    {
        // Any bomb turret makes the unit a suicide unit. Power adds each bomb's damage onto the
        // current value, and AP keeps the highest.
        i = 0;
        for (; i < myTurrets.Length; i++)
            if ((bool)myTurrets[i].turretSpt && myTurrets[i].turretSpt.isBomb)
            {
                myUnit.isSucideUnit = true;
                myUnit.sucidePower = myUnit.sucidePower + myTurrets[i].turretSpt.myDamage;
                if (myUnit.sucideAP < myTurrets[i].turretSpt.myAP) myUnit.sucideAP = myTurrets[i].turretSpt.myAP;
            }
    }

    public virtual void CheckBlockMissile()
    {
        i = 0;
        for (; i < myTurrets.Length; i++)
            if ((bool)myTurrets[i].turretSpt && myTurrets[i].turretSpt.blockMissile) myUnit.iCanBlockMissile = true;
    }

    public virtual void SetHp(float hp)
    {
        // Stored as text; GetHp parses it back.
        myHP = "" + hp;
    }

    public virtual float GetHp()
    {
        return float.Parse(myHP);
    }

    public virtual void Main()
    {
    }
}
