/*
 * Drives one battlefield vehicle: it assembles the unit from its part data, waits out the
 * arrangement phase, then runs a per-frame state machine that moves, steers and fires according to
 * myStat. Several staggered coroutines refresh shared fields such as myTarget, myTargetNearestPos,
 * myMissileTarget and the nav destination, and Update reads them every frame. Damage flows in
 * through UnderAreaAttack and UnderAttack, which apply armor, buffs and area falloff, and may
 * switch the unit to waitForExplod. From there Update drains the remaining hp until the unit
 * explodes. The chassis component holds hp, speed, ranges and weapons, and this class delegates
 * those to it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[Serializable]
public class Unit : MonoBehaviour
{
    public bool debug = false;
    public Transform myTF;
    public Rigidbody myRB;
    public Transform myRootTF;
    public Collider myCOL;
    public Vector3 standardScale;
    public UnitData myUnitData;
    public int myRarity = 0;
    public string vehicleType;
    public NavMeshAgent myNav;
    public NavHelper myNavHelper;
    public Vector3 myLastRotate;
    public UnitStat myStat;
    public Unit myTarget;
    public Vector3 myTargetNearestPos;
    public Bullet myMissileTarget;
    public UnitHealthBar myLifeBar;
    public BattlePowerMetor myBattlePowerMetor;
    /// <summary>
    /// Throttle that scales forward motion. AI states keep it in 0..1, while the player-controlled
    /// state lets it go down to -1 for reversing.
    /// </summary>
    public float myEngineRate = 0;
    /// <summary>
    /// Seconds left in which the engine is forced to slow down. OnCollisionEnter sets it to 1 and
    /// Update counts it down every frame.
    /// </summary>
    public float myEngineShutdown = 0;
    public bool playerSide;
    public int mySide;
    public int myFaction;
    /// <summary>
    /// Whole seconds of Time.time at the last accepted hit. The player-controlled state reads it to
    /// start regenerating 3 seconds after a hit.
    /// </summary>
    public long lastBeenHit = 0;
    private int i;
    public Chassic chassicSpt;
    public float buildTime = 0;
    public int buildCost = 0;
    /// <summary>
    /// Index of the last area effect applied. Both UnderAreaAttack and BeAreaRepair use it, so one
    /// area index affects this unit at most once.
    /// </summary>
    public int lastAreaDamage = -1;
    public bool isSucideUnit = false;
    public float sucidePower;
    public float sucideAP;
    public bool iCanBlockMissile = false;
    public DamageText myDamageText;
    public bool isSmallUnit = false;
    public bool staticTurret;
    public AnimationCurve staticTurretStartRotateCurve;
    public AnimationCurve staticTurretFinishRotateCurve;
    public Unit staticTurretTarget;
    public float staticTurretTotalRotate;
    public bool isFortress;
    /// <summary>
    /// Time until the next small explosion during the waitForExplod phase. It is re-rolled to
    /// 0.25–0.5 s each time it fires.
    /// </summary>
    public float destroyEffectCountDown = 0.15f;
    public float tankRecoil;
    [NonSerialized]
    public static float exploSizeRate = 6;
    /// <summary>
    /// Scratch value shared by many methods, which overwrite it, so it never carries meaning from
    /// one call to the next.
    /// </summary>
    private float foo;
    private Vector3 tempVector3;
    [NonSerialized]
    public static Unit tempUnit;
    private Transform tempTF;
    public bool iAmHero;

    /// <summary>
    /// Start and Update both run during the arrangement phase, but Start parks in the while loop
    /// below until that phase ends. Only then does it register the unit for battle and start its
    /// coroutines.
    /// </summary>
    public virtual IEnumerator Start()
    {
        // In game mode 199, units that are not the hero take their data color and keep physics
        // from rotating them.
        if (GlobalOption.gameMode == 199) {
            if (!iAmHero) {
                ApplyColor(myUnitData.myColor);
                myRB.freezeRotation = true;
            }
        }

        standardScale = myTF.localScale;
        if (mySide == 2 && FriendUnitIcon.singleTon != null) {
            FriendUnitIcon.singleTon.ComeToDaddy(this);
        }

        if (mySide == 0 && GameManager.singleTon.arrangePhase) {
            GameManager.singleTon.playerSelfUnitList.Add(this);
        }

        if (GameManager.singleTon != null) {
            // A battle power meter is shown only for player units during arrangement. It is
            // destroyed as soon as arrangement ends.
            if (playerSide && GameManager.singleTon.arrangePhase && GlobalOption.gameMode != 199) {
                myBattlePowerMetor = GameManager.singleTon.CreatBattlePowerMetorForUnit(myUnitData, myTF);
            }

            while (GameManager.singleTon.arrangePhase) {
                yield return null;
            }

            if (myBattlePowerMetor != null) {
                Destroy(myBattlePowerMetor.gameObject);
            }
        }

        if (mySide == 2 && FriendUnitIcon.singleTon != null) {
            FriendUnitIcon.singleTon.FuckOff();
        }

        if (playerSide) {
            GameManager.singleTon.playerUnitList.Add(this);
        }

        else {
            GameManager.singleTon.enemyUnitList.Add(this);
        }

        // A one-frame wait before enabling physics and navigation, after which the scale is reset
        // to the recorded standard.
        yield return null;
        ResetScale();
        myRB.isKinematic = false;
        myNav.enabled = true;
        CheckSmallUnit();
        StartCoroutine_Auto(SearchEnemy());
        StartCoroutine_Auto(GetEnemyNearestPoint());
        StartCoroutine_Auto(CountDestination());
        StartCoroutine_Auto(DisplayOnRadar());
        StartCoroutine_Auto(DealSmoke());
        // CheckBlockMissile must run before SerchMissile starts, because that coroutine reads
        // iCanBlockMissile once and exits for good if it is false.
        CheckSucide();
        CheckBlockMissile();
        // IntiNavData divides the chassis radius by 1.5, so it is called exactly once here.
        IntiNavData();
        StartCoroutine_Auto(SerchMissile());
        CheckFortress();
    }

    /// <summary>
    /// Re-searches targets every 0.4–0.5 s, with the random interval spreading the work across
    /// frames. It skips inactive states and keeps the current target while the target's nearest
    /// point stays within the chassis max range.
    /// </summary>
    public virtual IEnumerator SearchEnemy()
    {
        while (true) {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 0.5f));
            if (myStat == UnitStat.moveToBattleField || myStat == UnitStat.canNotDoAnything || myStat == UnitStat.waitForExplod) {
                continue;
            }

            if (myStat == UnitStat.chasingEnemy && myTarget != null) {
                foo = CalDistanse(myTargetNearestPos);
                if (foo <= chassicSpt.myMaxRange) {
                    continue;
                }
            }

            ShearchEnemyOneTime();
        }
    }

    /// <summary>
    /// Per-frame state machine. Each branch moves the transform directly, because IntiNavData turns
    /// off the agent's own position updates.
    /// </summary>
    public virtual void Update()
    {
        if (GameManager.singleTon != null && GameManager.singleTon.arrangePhase) {
            Vector3 _pos = myTF.localScale;
            // During arrangement the scale is restored whenever it has shrunk below the value
            // recorded in Start.
            if (_pos.x < standardScale.x) {
                myTF.localScale = standardScale;
            }
        }

        else {
            if (myNav != null) {
                if (myStat != UnitStat.chasingEnemy || myStat != UnitStat.attackingEnemyBase) {
                    if (myNav.updateRotation == true) {
                        myNav.updateRotation = false;
                    }
                }
            }

            chassicSpt.animationNeedplaying = false;
            if (myStat == UnitStat.moveToBattleField) {
                // A fortress skips the advance and goes straight to attacking.
                if (isFortress == true) {
                    ChangeStat(UnitStat.attackingEnemyBase);
                }

                else if (playerSide) {
                    var tempPos = myTF.position;
                    // Player units advance along +z at chassis speed, and enemy units along -z,
                    // until they cross their base z line.
                    tempPos.z = myTF.position.z + chassicSpt.mySpeed * Time.deltaTime;
                    myTF.position = tempPos;
                    if (myTF.position.z > GameManager.singleTon.playerBaseZ) {
                        myRB.freezeRotation = true;
                        ChangeStat(UnitStat.attackingEnemyBase);
                    }
                }

                else {
                    var tempPos = myTF.position;
                    tempPos.z = myTF.position.z - chassicSpt.mySpeed * Time.deltaTime;
                    myTF.position = tempPos;
                    if (myTF.position.z < GameManager.singleTon.enemyBaseZ) {
                        myRB.freezeRotation = true;
                        ChangeStat(UnitStat.attackingEnemyBase);
                    }
                }

                chassicSpt.animationNeedplaying = true;
            }

            else if (myStat == UnitStat.chasingEnemy) {
                // A missing or dying target triggers one immediate search. If nothing is found,
                // the unit falls back to attacking the enemy base.
                if (myTarget == null || myTarget != null && myTarget.myStat == UnitStat.waitForExplod) {
                    ShearchEnemyOneTime();
                    if (myTarget == null || myTarget != null && myTarget.myStat == UnitStat.waitForExplod) {
                        ChangeStat(UnitStat.attackingEnemyBase);
                    }

                    return;
                }

                if (myNav.updateRotation == false) {
                    myNav.updateRotation = true;
                }

                foo = CalDistanse(myTargetNearestPos);
                // Drives only while farther than 95% of min range, which matches the nav stopping
                // distance set in IntiNavData.
                if (foo > chassicSpt.myMinRange * 0.95f) {
                    if (myEngineShutdown <= 0) {
                        // The throttle rises at 1 per second only while the heading changed by
                        // less than half a frame's rotation budget. For example, with rotateSpeed
                        // 90 and dt 0.02 that budget is 0.9 degrees. While turning harder, it
                        // falls at 2 per second but stops falling once it is at or below 0.25.
                        if (Vector3.Angle(myTF.forward, myLastRotate) < chassicSpt.myRotateSpeed * 0.5f * Time.deltaTime) {
                            myEngineRate += Time.deltaTime;
                            if (myEngineRate > 1) {
                                myEngineRate = 1;
                            }
                        }

                        else {
                            if (myEngineRate > 0.25f) {
                                myEngineRate -= Time.deltaTime * 2;
                                if (myEngineRate < 0) {
                                    myEngineRate = 0;
                                }
                            }
                        }
                    }

                    else {
                        // Engine shutdown after a collision: the throttle drains at 2 per second
                        // until myEngineShutdown runs out.
                        myEngineRate -= Time.deltaTime * 2;
                        if (myEngineRate < 0) {
                            myEngineRate = 0;
                        }
                    }

                    chassicSpt.animationNeedplaying = true;
                }

                else {
                    // In range, the unit coasts to a stop at 1 per second, and static turrets
                    // rotate toward the target instead.
                    myEngineRate -= Time.deltaTime;
                    if (myEngineRate < 0) {
                        myEngineRate = 0;
                    }

                    if (staticTurret) {
                        StaticTurretToward(myTargetNearestPos);
                    }
                }

                myTF.position += myTF.forward * myEngineRate * chassicSpt.mySpeed * Time.deltaTime;
                // Weapons get the horizontal distance to the target point. With no missile target,
                // 999 is passed as the missile distance.
                tempVector3 = myTF.position - myTargetNearestPos;
                tempVector3.y = 0;
                if (myMissileTarget != null) {
                    chassicSpt.OrderAllWeaponToFire(tempVector3.magnitude, CalDistanse(myMissileTarget.myTF.position));
                }

                else {
                    chassicSpt.OrderAllWeaponToFire(tempVector3.magnitude, 999);
                }
            }

            else if (myStat == UnitStat.attackingEnemyBase) {
                // The same steering as chasing, except that failing to find any target leaves the
                // unit in canNotDoAnything.
                if (myTarget == null || myTarget != null && myTarget.myStat == UnitStat.waitForExplod) {
                    ShearchEnemyOneTime();
                    if (myTarget == null || myTarget != null && myTarget.myStat == UnitStat.waitForExplod) {
                        ChangeStat(UnitStat.canNotDoAnything);
                    }

                    return;
                }

                if (myNav.updateRotation == false) {
                    myNav.updateRotation = true;
                }

                foo = CalDistanse(myTargetNearestPos);
                if (foo > chassicSpt.myMinRange * 0.95f) {
                    if (myEngineShutdown <= 0) {
                        if (Vector3.Angle(myTF.forward, myLastRotate) < chassicSpt.myRotateSpeed * 0.5f * Time.deltaTime) {
                            myEngineRate += Time.deltaTime;
                            if (myEngineRate > 1) {
                                myEngineRate = 1;
                            }
                        }

                        else {
                            if (myEngineRate > 0.25f) {
                                myEngineRate -= Time.deltaTime * 2;
                                if (myEngineRate < 0) {
                                    myEngineRate = 0;
                                }
                            }
                        }
                    }

                    else {
                        myEngineRate -= Time.deltaTime * 2;
                        if (myEngineRate < 0) {
                            myEngineRate = 0;
                        }

                        if (staticTurret) {
                            StaticTurretToward(myTargetNearestPos);
                        }
                    }

                    chassicSpt.animationNeedplaying = true;
                }

                else {
                    myEngineRate -= Time.deltaTime;
                    if (myEngineRate < 0) {
                        myEngineRate = 0;
                    }

                    if (staticTurret) {
                        StaticTurretToward(myTargetNearestPos);
                    }
                }

                myTF.position += myTF.forward * myEngineRate * chassicSpt.mySpeed * Time.deltaTime;
                tempVector3 = myTF.position - myTargetNearestPos;
                tempVector3.y = 0;
                if (myMissileTarget != null) {
                    chassicSpt.OrderAllWeaponToFire(tempVector3.magnitude, CalDistanse(myMissileTarget.myTF.position));
                }

                else if (GlobalOption.gameMode == 199) {
                    chassicSpt.OrderAllWeaponToFire(tempVector3.magnitude, 999);
                }
            }

            else if (myStat == UnitStat.controledByPlayer) {
                // The touch pad direction steers the hero. If the hero has no live target, the
                // enemy base is used as one.
                tempVector3 = GameControler.singleTon.touchPadDir;
                tempVector3.y = 0;
                if (myTarget == null || myTarget != null && myTarget.myStat == UnitStat.waitForExplod) {
                    myTarget = GameManager.singleTon.GetEnemyBase(playerSide);
                }

                float speedRate;
                if (tempVector3 != Vector3.zero) {
                    if (myEngineRate > 1) {
                        myEngineRate = 1;
                    }

                    foo = Vector3.Angle(myTF.forward, tempVector3);
                    // Within 90 degrees of the input direction the unit turns and drives forward,
                    // and otherwise it backs toward it. speedRate falls off with misalignment: 45
                    // degrees gives (90-45)/90 = 0.5 forward, and 135 degrees gives (135-90)/90 =
                    // 0.5 in reverse.
                    if (foo <= 90) {
                        speedRate = (90 - foo) / 90;
                        FaceToward(myTF.position + tempVector3, myTF);
                        myEngineRate += Time.deltaTime * 4;

                        if (myEngineRate > 1) {
                            myEngineRate = 1;
                        }
                    }

                    else {
                        speedRate = (foo - 90) / 90;
                        BackToward(myTF.position + tempVector3, myTF);
                        myEngineRate -= Time.deltaTime * 4;
                        if (myEngineRate < -1) {
                            myEngineRate = -1;
                        }
                    }

                    chassicSpt.animationNeedplaying = true;
                }

                else {
                    // With no input, the throttle returns to 0 from either sign at 2 per second.
                    speedRate = 1;
                    if (myEngineRate > 0) {
                        myEngineRate -= Time.deltaTime * 2;
                        if (myEngineRate < 0) {
                            myEngineRate = 0;
                        }
                    }

                    if (myEngineRate < 0) {
                        myEngineRate += Time.deltaTime * 2;
                        if (myEngineRate > 0) {
                            myEngineRate = 0;
                        }
                    }

                    if (staticTurret) {
                        StaticTurretToward(myTargetNearestPos);
                    }
                }

                myTF.position += myTF.forward * chassicSpt.mySpeed * speedRate * myEngineRate * Time.deltaTime;
                if (myTarget != null) {
                    tempVector3 = myTF.position - myTargetNearestPos;
                    tempVector3.y = 0;
                    if (myMissileTarget != null) {
                        chassicSpt.OrderAllWeaponToFire(tempVector3.magnitude, CalDistanse(myMissileTarget.myTF.position));
                    }

                    else {
                        chassicSpt.OrderAllWeaponToFire(tempVector3.magnitude, 999);
                    }
                }

                // The hero is clamped between the left and right border transforms and between the
                // two base z lines.
                if (myTF.position.x < GameControler.singleTon.playerLeftBorder.position.x) {
                    var tempPos = myTF.position;
                    tempPos.x = GameControler.singleTon.playerLeftBorder.position.x;
                    myTF.position = tempPos;
                }

                else if (myTF.position.x > GameControler.singleTon.playerRightBorder.position.x) {
                    var tempPos = myTF.position;
                    tempPos.x = GameControler.singleTon.playerRightBorder.position.x;
                    myTF.position = tempPos;
                }

                if (myTF.position.z < GameManager.singleTon.playerBaseZ) {
                    var tempPos = myTF.position;
                    tempPos.z = GameManager.singleTon.playerBaseZ;
                    myTF.position = tempPos;
                }

                if (myTF.position.z > GameManager.singleTon.enemyBaseZ) {
                    var tempPos = myTF.position;
                    tempPos.z = GameManager.singleTon.enemyBaseZ;
                    myTF.position = tempPos;
                }

                // The hero regenerates 20 hp per second once 3 seconds have passed without a hit,
                // capped at max hp.
                if (Time.time - lastBeenHit > 3) {
                    chassicSpt.SetHp(chassicSpt.GetHp() + 20 * Time.deltaTime);
                    if (chassicSpt.GetHp() > chassicSpt.myMaxHP) {
                        chassicSpt.SetHp(chassicSpt.myMaxHP);
                    }
                }
            }

            else if (myStat == UnitStat.canNotDoAnything) {
                // The stat is set directly rather than through ChangeStat, so no new search runs
                // once the base is found.
                myTarget = GameManager.singleTon.GetEnemyBase(playerSide);
                if (myTarget != null) {
                    myStat = UnitStat.attackingEnemyBase;
                }
            }

            else if (myStat == UnitStat.waitForExplod) {
                // Hp keeps draining at (0.3 + 0.7/(radius*3)) of max hp per second. With radius 1
                // that is about 0.53 of max per second, so from the -0.2·max set on death it
                // reaches -max in about 1.5 s and the unit explodes.
                chassicSpt.SetHp(chassicSpt.GetHp() - (0.3f + 0.7f / (chassicSpt.myRadius * 3)) * chassicSpt.myMaxHP * Time.deltaTime);
                if (chassicSpt.GetHp() < -chassicSpt.myMaxHP) {
                    if (GlobalOption.usingNewEffect == false) {
                        GameManager.singleTon.CallExplo(0, myTF.position + Vector3.up * 1, chassicSpt.myRadius * 8);
                    }

                    GameManager.singleTon.CallExplo(4, myTF.position + new Vector3(0, -5, 0), 1.2f, (int)(5 + chassicSpt.myRadius * 3));
                    if (isSucideUnit) {
                        GameManager.singleTon.CallExplo(10, myTF.position + Vector3.up * -20, exploSizeRate * (1 + chassicSpt.myRadius * 0.75f));
                    }

                    else {
                        GameManager.singleTon.CallExplo(1, myTF.position + Vector3.up * -20, exploSizeRate * (0.75f + chassicSpt.myRadius * 0.75f));
                    }

                    if (GlobalOption.usingNewEffect == false) {
                        GameManager.singleTon.CallExplo(13, myTF.position + Vector3.up * 0.5f, chassicSpt.myRadius * 8);
                    }

                    MainCamera.singleTon.ShakeIt(myRB.mass * 0.5f, myTF.position);
                    AudioManager.PlaySound(3);
                    Destroy(gameObject);
                }

                // With the new effects and a graphic level above 0, small random explosions appear
                // within the chassis radius while the unit waits to explode.
                if (GlobalOption.usingNewEffect == true && GlobalOption.graphicLevel > 0) {
                    destroyEffectCountDown -= Time.deltaTime;
                    if (destroyEffectCountDown < 0) {
                        destroyEffectCountDown = UnityEngine.Random.Range(0.25f, 0.5f);
                        tempVector3 = myTF.position + UnityEngine.Random.insideUnitSphere * chassicSpt.myRadius;
                        tempVector3.y = myTF.position.y;
                        GameManager.singleTon.CallExplo(0, tempVector3 + Vector3.up * 5, 2);
                        GameManager.singleTon.CallExplo(4, tempVector3 + new Vector3(0, -5, 0), 1.2f, UnityEngine.Random.Range(0, 3));
                    }
                }
            }

            // Stored for the next frame's turn-angle test in the chasing and attacking branches.
            myLastRotate = myTF.forward;
            myEngineShutdown -= Time.deltaTime;
            // The track sound plays only while the throttle is noticeably nonzero, the game is not
            // nearly paused, and the battle is ongoing.
            if (Mathf.Abs(myEngineRate) > 0.05f) {
                if (chassicSpt.myTrackSound >= 0) {
                    if (Time.timeScale > 0.1f && !GameManager.battleFinish) {
                        AudioManager.PlayContinueSound(chassicSpt.myTrackSound);
                    }
                }
            }
        }
    }

    public virtual void Inti(bool isPlayer, int side)
    {
        playerSide = isPlayer;
        mySide = side;
    }

    public virtual float CountRemainBattleRank()
    {
        // The square root of the chassis rank, halved for suicide units. For example, a rank of
        // 100 gives 10, or 5 for a suicide unit.
        return (isSucideUnit == false) ? Mathf.Pow(chassicSpt.CountRemainBattleRank(), 0.5f) : Mathf.Pow(chassicSpt.CountRemainBattleRank(), 0.5f) / 2;
    }

    public virtual Vector2 CountRemainHpAndAttack()
    {
        return myStat != UnitStat.waitForExplod ? chassicSpt.CountRemainHpAndAttack() : Vector2.zero;
    }

    public virtual Vector2 CountDamageDealBeforeDead(float prepareTime, float bossDps)
    {
        // A dying unit contributes no damage. A suicide unit reports its suicide power paired with
        // prepareTime instead of asking the chassis.
        return myStat != UnitStat.waitForExplod ? ((isSucideUnit == false) ? chassicSpt.CountDamageDealBeforeDead(prepareTime, bossDps) : new Vector2(prepareTime, sucidePower)) : new Vector2(prepareTime, 0);
    }

    public virtual void SetUnitAsHero()
    {
        iAmHero = true;
        myStat = UnitStat.controledByPlayer;
    }

    public virtual void GetBonusFromPlayer(Player myPlayer)
    {
        chassicSpt.GetBonusFromPlayer(myPlayer);
    }

    /// <summary>
    /// Ignored while the player controls the unit. Entering attackingEnemyBase picks a new target,
    /// with static turrets searching along their facing, and falls back to the enemy base.
    /// </summary>
    public virtual void ChangeStat(UnitStat newStat)
    {
        if (myStat == UnitStat.controledByPlayer) {
            return;
        }

        myStat = newStat;
        if (newStat == UnitStat.attackingEnemyBase) {
            if (staticTurret) {
                myTarget = GameManager.singleTon.SearchATarget(myTF.position, myTF.forward, playerSide);
            }

            else {
                myTarget = GameManager.singleTon.SearchATarget(myTF.position, playerSide);
            }

            if (myTarget == null || myTarget != null && myTarget.myStat == UnitStat.waitForExplod) {
                myStat = UnitStat.attackingEnemyBase;
                myTarget = GameManager.singleTon.GetEnemyBase(playerSide);
            }
        }

        // Refreshes the aim point immediately instead of waiting for the GetEnemyNearestPoint
        // cycle.
        if (myTarget) {
            myTargetNearestPos = myTarget.GetNearestPoint(myTF.position);
        }
    }

    public virtual void FaceToward(Vector3 pos, Transform rotateTF)
    {
        FaceToward(pos, rotateTF, 1);
    }

    /// <summary>
    /// Rotates about Y by at most rotateSpeed·speedRate·dt, never past the remaining angle. The
    /// sign of the target's local x picks the direction. Returns true once forward is within 0.01
    /// of the flattened direction.
    /// </summary>
    public virtual bool FaceToward(Vector3 pos, Transform rotateTF, float speedRate)
    {
        pos.y = rotateTF.position.y;
        tempVector3 = pos - rotateTF.position;
        foo = Vector3.Angle(rotateTF.forward, tempVector3);
        tempVector3 = rotateTF.InverseTransformPoint(pos);
        if (tempVector3.x > 0) {
            rotateTF.Rotate(new Vector3(0, Mathf.Min(chassicSpt.myRotateSpeed * speedRate * Time.deltaTime, foo), 0));
        }

        else {
            rotateTF.Rotate(new Vector3(0, Mathf.Min(chassicSpt.myRotateSpeed * speedRate * Time.deltaTime, foo), 0) * -1);
        }

        return (rotateTF.forward - (pos - rotateTF.position).normalized).magnitude < 0.01f ? true : false;
    }

    /// <summary>
    /// Eases a static turret's turn using two curves. The start curve is sampled at totalRotate/30
    /// for the first 30 degrees turned since the target changed, and the finish curve at angle/30
    /// once less than 30 degrees remain. The smaller of the two scales the speed: for example, 15
    /// degrees turned and 6 remaining samples 0.5 and 0.2.
    /// </summary>
    public virtual bool StaticTurretToward(Vector3 pos)
    {
        // A new target restarts the ease-in.
        if (staticTurretTarget != myTarget) {
            staticTurretTarget = myTarget;
            staticTurretTotalRotate = 0;
        }

        float i = 1;
        float r = 1;
        if (staticTurretTotalRotate < 30) {
            i = staticTurretStartRotateCurve.Evaluate(staticTurretTotalRotate / 30);
        }

        pos.y = myTF.position.y;
        tempVector3 = pos - myTF.position;
        foo = Vector3.Angle(myTF.forward, tempVector3);
        if (foo < 30) {
            r = staticTurretFinishRotateCurve.Evaluate(foo / 30);
        }

        var l = chassicSpt.myRotateSpeed * Mathf.Min(i, r) * Time.deltaTime;
        staticTurretTotalRotate += l;
        tempVector3 = myTF.InverseTransformPoint(pos);
        if (tempVector3.x > 0) {
            myTF.Rotate(new Vector3(0, Mathf.Min(l, foo), 0));
        }

        else {
            myTF.Rotate(new Vector3(0, Mathf.Min(l, foo), 0) * -1);
        }

        return (myTF.forward - (pos - myTF.position).normalized).magnitude < 0.01f ? true : false;
    }

    /// <summary>
    /// Mirror of FaceToward that turns the rear toward pos, so the rotation sign is reversed. It
    /// has no speed factor.
    /// </summary>
    public virtual bool BackToward(Vector3 pos, Transform rotateTF)
    {
        pos.y = rotateTF.position.y;
        tempVector3 = pos - rotateTF.position;
        foo = Vector3.Angle(-rotateTF.forward, tempVector3);
        tempVector3 = rotateTF.InverseTransformPoint(pos);
        if (tempVector3.x > 0) {
            rotateTF.Rotate(new Vector3(0, Mathf.Min(chassicSpt.myRotateSpeed * Time.deltaTime, foo), 0) * -1);
        }

        else {
            rotateTF.Rotate(new Vector3(0, Mathf.Min(chassicSpt.myRotateSpeed * Time.deltaTime, foo), 0));
        }

        return (-rotateTF.forward - (pos - rotateTF.position).normalized).magnitude < 0.01f ? true : false;
    }

    /// <summary>
    /// Returns true without moving if already within range. Otherwise it steps chassis speed·dt
    /// straight toward pos on the unit's own height and rechecks.
    /// </summary>
    public virtual bool MoveToward(Vector3 pos, float range)
    {
        pos.y = myTF.position.y;
        foo = (pos - myTF.position).magnitude;
        if (foo <= range) {
            return true;
        }

        myTF.position += (pos - myTF.position).normalized * chassicSpt.mySpeed * Time.deltaTime;
        foo = (pos - myTF.position).magnitude;
        return foo <= range ? true : false;
    }

    /// <summary>
    /// Horizontal distance only, because pos is first lifted to the unit's own height.
    /// </summary>
    public virtual float CalDistanse(Vector3 pos)
    {
        pos.y = myTF.position.y;
        return (pos - myTF.position).magnitude;
    }

    /// <summary>
    /// Keeps the old target if the search returns nothing. A found target switches the unit to
    /// chasing unless the player controls it.
    /// </summary>
    public virtual void ShearchEnemyOneTime()
    {
        Unit temp = null;
        if (staticTurret) {
            temp = GameManager.singleTon.SearchATarget(myTF.position, myTF.forward, playerSide);
        }

        else {
            temp = GameManager.singleTon.SearchATarget(myTF.position, playerSide);
        }

        if (temp) {
            myTarget = temp;
            if (myStat != UnitStat.controledByPlayer) {
                myStat = UnitStat.chasingEnemy;
            }
        }
    }

    /// <summary>
    /// Runs only for missile-blocking units, every 0.1–0.15 s. It keeps the current missile while
    /// it stays within min range, and otherwise replaces it with the search result, which may be
    /// none.
    /// </summary>
    public virtual IEnumerator SerchMissile()
    {
        if (iCanBlockMissile == false) {
            yield break;
        }

        while (true) {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.15f));
            if (myStat == UnitStat.moveToBattleField || myStat == UnitStat.canNotDoAnything || myStat == UnitStat.waitForExplod) {
                continue;
            }

            if (myMissileTarget && CalDistanse(myMissileTarget.myTF.position) <= chassicSpt.myMinRange) {
                continue;
            }

            myMissileTarget = GameManager.singleTon.SearchAMissile(myTF.position, playerSide);
        }
    }

    /// <summary>
    /// Deduplicates by area index so one blast hits this unit once. With dim set, damage falls off
    /// with the distance to the bounds. For example, 5 units away in a radius of 10 scales it by
    /// 0.5, and anything at 70% of the radius or farther keeps 0.3.
    /// </summary>
    public virtual float UnderAreaAttack(int areaIndex, float damage, Unit owner, Vector3 pos, float damageRadius, bool dim, float AP, PropAddDic buff)
    {
        float r;
        if (lastAreaDamage != areaIndex) {
            lastAreaDamage = areaIndex;
            if (dim && myRB) {
                pos.y = myRB.position.y;
                tempVector3 = myRB.ClosestPointOnBounds(pos) - pos;
                foo = tempVector3.magnitude;
                damage *= 1 - Mathf.Min(foo / damageRadius, 0.7f);
            }

            // needForce is false here because the area push below replaces it, with forces capped
            // at 300 and 800. For example, 1500 damage gives factors of 100 and 300.
            foo = UnderAttack(damage, owner, pos, damageRadius, false, AP, buff);
            myRB.AddForce((myTF.position - pos) * Mathf.Min(300, damage / 15));
            myRB.AddExplosionForce(Mathf.Min(800, damage / 5), pos, damageRadius);
            r = foo;
        }

        else {
            r = 0;
        }

        return r;
    }

    public virtual float UnderAttack(float damage, Unit owner, Vector3 pos, float damageRadius, bool needForce, float AP, PropAddDic buff)
    {
        // Once the boss is finished, a fortress takes no further damage.
        if (isFortress && GameManager.bossFinish) {
            return 0;
        }

        float armorRate = 1;
        // Below half hp, the LowHpArmorAdd property raises effective armor. An AP of -1 skips
        // armor scaling entirely.
        if (!(chassicSpt.GetHp() / chassicSpt.myMaxHP >= 0.5f)) armorRate += myUnitData.myAddProp.Get("LowHpArmorAdd");
        // Damage scales with sqrt(AP/armor). For example, AP 200 against armor 50 doubles it, and
        // AP 50 against armor 200 halves it.
        if (AP != -1) damage *= Mathf.Pow(AP / (chassicSpt.myArmor * armorRate), 0.5f);

        var finalDamageRate = 1f;
        if (buff != null) {
            // The attacker's buff adds the entry keyed by this unit's prop plus "Klr", and this
            // unit's data subtracts the entry keyed by the attacker's prop plus "Wkn". The result
            // is then reduced by FinalDamageRes: 0.2, 0.1 and 0.25 give 1.1 × 0.75 = 0.825.
            finalDamageRate += buff.Get(myUnitData.myAddProp.prop + "Klr");
            finalDamageRate -= myUnitData.myAddProp.Get(buff.prop + "Wkn");
        }

        finalDamageRate *= 1 - myUnitData.myAddProp.Get("FinalDamageRes");
        damage *= finalDamageRate;
        // A health bar is created on the first hit for non-fortress units. This runs before the
        // dying and range checks.
        if (!myLifeBar && isFortress == false) {
            myLifeBar = GameManager.singleTon.CreatHealthBarForUnit(this);
        }

        // A dying unit reports the damage without applying it.
        if (myStat == UnitStat.waitForExplod) {
            return damage;
        }

        lastBeenHit = (long)Time.time;
        // A non-negative radius means the hit point must lie within that radius of the body's
        // bounds, or the hit is discarded.
        if (damageRadius >= 0 && myRB) {
            pos.y = myRB.position.y;
            tempVector3 = myRB.ClosestPointOnBounds(pos) - pos;
            if (tempVector3.magnitude > damageRadius) {
                return 0;
            }
        }

        if (myDamageText)
            myDamageText.UpdateDamage((int)damage);
        else
            GameManager.singleTon.CallDamageText(myTF.position + new Vector3(0, 12, 0), (int)damage, this);

        if (isFortress) {
            // A fortress's hp never changes. Hits accumulate in the boss damage total instead, and
            // the method returns 0.
            GameManager.singleTon.bossDamage += damage;
        }

        else {
            chassicSpt.SetHp(chassicSpt.GetHp() - damage);
            chassicSpt.CheckWeaponExplode();
            if (needForce) {
                myRB.AddForce((myTF.position - pos) * damage * 10);
            }

            if (chassicSpt.GetHp() <= 0) {
                // Hp is set slightly negative so the waitForExplod drain in Update has a short,
                // random distance to reach -max hp.
                chassicSpt.SetHp(UnityEngine.Random.Range(chassicSpt.myMaxHP * -0.2f, -0.1f));
                if (myStat == UnitStat.controledByPlayer && GameManager.singleTon != null) {
                    // The unit the player controls dying reports to the GameManager with three
                    // times its build time.
                    GameManager.singleTon.CommanderDead(buildTime * 3);
                }

                chassicSpt.AllWeaponExplode();
                myNav.enabled = false;
                myRB.mass *= 0.2f;
                myRB.velocity += myTF.forward * myEngineRate * chassicSpt.mySpeed;
                if (GameManager.singleTon != null) {
                    if (playerSide) {
                        GameManager.singleTon.playerUnitList.Remove(this);
                    }

                    else {
                        GameManager.singleTon.enemyUnitList.Remove(this);
                    }
                }

                // Animated chassis and static turrets explode and are destroyed at once. Others
                // enter waitForExplod and burn down in Update.
                if (chassicSpt.myAni || staticTurret) {
                    GameManager.singleTon.CallExplo(0, myTF.position + Vector3.up * 10, chassicSpt.myRadius * 8);
                    GameManager.singleTon.CallExplo(4, myTF.position + new Vector3(0, -5, 0), 1.2f, (int)(5 + chassicSpt.myRadius * 3));
                    GameManager.singleTon.CallExplo(1, myTF.position + Vector3.up * -20, exploSizeRate * (0.75f + chassicSpt.myRadius * 0.75f));
                    MainCamera.singleTon.ShakeIt(myRB.mass * 0.5f, myTF.position);
                    AudioManager.PlaySound(3);
                    myStat = UnitStat.waitForExplod;
                    Destroy(gameObject);
                }

                else {
                    MainCamera.singleTon.ShakeIt(myRB.mass * 0.25f, myTF.position);
                    myStat = UnitStat.waitForExplod;
                }
            }

            else {
                // A surviving unit retaliates against its attacker when the attacker is closer
                // than the current target's nearest point.
                if (owner && owner != myTarget && CalDistanse(owner.myTF.position) < CalDistanse(myTargetNearestPos)) {
                    myTarget = owner;
                    if (myStat != UnitStat.controledByPlayer) {
                        myStat = UnitStat.chasingEnemy;
                    }
                }
            }

            return damage;
        }

        return 0;
    }

    public virtual void BeAreaRepair(int areaIndex, float amount)
    {
        if (myStat == UnitStat.waitForExplod) {
            return;
        }

        // Faction 0 receives 15% more repair, so 100 becomes 115.
        if (myFaction == 0) {
            amount *= 1.15f;
        }

        if (lastAreaDamage != areaIndex) {
            lastAreaDamage = areaIndex;
            chassicSpt.SetHp(chassicSpt.GetHp() + amount);
            if (chassicSpt.GetHp() > chassicSpt.myMaxHP) {
                chassicSpt.SetHp(chassicSpt.myMaxHP);
            }

            // Repairs show as negative numbers in the damage text.
            GameManager.singleTon.CallDamageText(myTF.position + new Vector3(0, 25, 0), (int)(amount * -1), null);
            chassicSpt.AllWeaponsRepaired();
            GameManager.singleTon.CallExplo(3, myTF.position + Vector3.up * -20, chassicSpt.myRadius * 8);
        }
    }

    public virtual IEnumerator DisplayOnRadar()
    {
        // The random initial delay spreads units' radar updates across frames, after which each
        // unit reports every 0.25 s.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.25f));
        while (true) {
            yield return new WaitForSeconds(0.25f);
            if (myStat != UnitStat.controledByPlayer) {
                Radar.singleTon.CallRadarDot(myTF, mySide);
            }

            else {
                Radar.singleTon.CallMainPlayerDot(myTF);
            }
        }
    }

    public virtual IEnumerator DealSmoke()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.33f));
        while (true) {
            yield return new WaitForSeconds(0.33f);
            // Smoke grows as hp falls below half: 25% hp gives 0.5, 0 hp gives 1, and negative hp
            // is capped at 1.
            foo = (0.5f - chassicSpt.GetHp() / chassicSpt.myMaxHP) * 2;
            if (foo > 0) {
                GameManager.singleTon.CallSmoke(chassicSpt.mySmoke.position + new Vector3(0, 5, 0), Mathf.Min(foo, 1f));
            }
        }
    }

    public virtual void OnDestroy()
    {
    }

    public virtual bool AssamblySelf(UnitData unitData, int playerSide)
    {
        return AssamblySelfForDisplay(unitData, playerSide, false);
    }

    /// <summary>
    /// Returns false for missing data or no parts. The first part supplies the chassis model and
    /// one sub-model for each turret slot on that chassis, and build time and cost are the sum over
    /// the turrets and the chassis.
    /// </summary>
    public virtual bool AssamblySelfForDisplay(UnitData unitData, int playerSide, bool forDisPlay)
    {
        if (unitData == null || unitData.myParts.Count == 0) {
            return false;
        }

        // myFaction takes the int side passed here, not the bool playerSide field.
        myFaction = playerSide;
        try {
            myUnitData = unitData;
            myUnitData.CalBattleRank();
            vehicleType = myUnitData.myAddProp.prop;
            buildTime = 0;
            buildCost = 0;
            EquipInstance tempInti = null;
            tempInti = unitData.myParts[0];
            myRarity = tempInti.myRarity;
            tempTF = tempInti.GetModel(playerSide).transform;
            tempTF = (Transform)Instantiate(tempTF);
            tempTF.parent = myTF;
            tempTF.localPosition = Vector3.zero;
            tempTF.localEulerAngles = Vector3.zero;
            chassicSpt = (Chassic)tempTF.GetComponent(typeof(Chassic));
            chassicSpt.myInti = tempInti;
            chassicSpt.myUnit = this;
            i = 0;
            for (; i < chassicSpt.myTurrets.Length; i++) {
                tempTF = tempInti.GetSubModel(i).transform;
                tempTF = (Transform)Instantiate(tempTF);
                tempTF.parent = chassicSpt.myTurrets[i].turretPos;
                tempTF.localPosition = Vector3.zero;
                tempTF.localEulerAngles = Vector3.zero;
                chassicSpt.myTurrets[i].turretSpt = (Turret)tempTF.GetComponent(typeof(Turret));
                chassicSpt.myTurrets[i].turretSpt.myInti = tempInti;
                chassicSpt.myTurrets[i].turretSpt.myUnit = this;
                chassicSpt.myTurrets[i].turretSpt.myIndex = i;
                chassicSpt.myTurrets[i].turretSpt.IntiForDisplay(forDisPlay, myUnitData.myAddProp, chassicSpt);
                buildTime += chassicSpt.myTurrets[i].turretSpt.buildTime;
                buildCost += chassicSpt.myTurrets[i].turretSpt.buildCost;
            }

            // The chassis is initialized after all its turrets are attached, and the body mass
            // then comes from the chassis.
            chassicSpt.IntiForDisplay(forDisPlay, myUnitData.myAddProp);
            buildTime += chassicSpt.buildTime;
            buildCost += chassicSpt.buildCost;
            GetComponent<Rigidbody>().mass = chassicSpt.myMass;
            if (chassicSpt.staticTurret) {
                staticTurret = true;
            }

            // Display copies stop updating and lose the nav agent and rigidbody immediately, so
            // nothing moves them.
            if (forDisPlay) {
                enabled = false;
                DestroyImmediate(myNav);
                DestroyImmediate(GetComponent<Rigidbody>());
            }

            return true;
        }
        catch (Exception ex) {
            print(ex);
            Destroy(gameObject);
            return false;
        }
    }

    public virtual void IntiNavData()
    {
        // The agent only plans paths: updatePosition and updateRotation are off, and Update moves
        // the transform. Stopping distance matches the 95% min-range check in Update.
        myNav.speed = 30f;
        myNav.acceleration = chassicSpt.mySpeed;
        myNav.angularSpeed = chassicSpt.myRotateSpeed;
        myNav.stoppingDistance = chassicSpt.myMinRange * 0.95f;
        myNav.updatePosition = false;
        myNav.updateRotation = false;
        // Shrinking the chassis radius also shrinks explosion sizes, smoke placement and the
        // UseForDisplay scaling that use it.
        chassicSpt.myRadius = chassicSpt.myRadius / 1.5f;
        myNav.radius = chassicSpt.myRadius;
        if (myStat == UnitStat.controledByPlayer) {
            myNav.avoidancePriority = 1;
            MainChacterNavMeshAddon.singleTon.mainUnit = this;
            MainChacterNavMeshAddon.singleTon.myNav.radius = myNav.radius;
        }

        // This is checked after the player-controlled case, so a boss chassis always ends with
        // priority 0.
        if (chassicSpt.iAmBoss) {
            myNav.avoidancePriority = 0;
        }

        if (!playerSide) {
            myNav.baseOffset += 3;
        }

        if (chassicSpt.needAHelper) {
            myNavHelper = GameManager.singleTon.CallNavHelper();
            if (myNavHelper) {
                myNavHelper.myUnit = this;
                myNavHelper.myNav.radius = myNav.radius * 1f;
                myNavHelper.myNav.baseOffset = myNav.baseOffset;
            }
        }
    }

    /// <summary>
    /// Every 0.2 s, after a random offset, re-samples the target's nearest point that Update, the
    /// weapons and CountDestination aim at.
    /// </summary>
    public virtual IEnumerator GetEnemyNearestPoint()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.2f));
        while (true) {
            yield return new WaitForSeconds(0.2f);
            if (myTarget) {
                myTargetNearestPos = myTarget.GetNearestPoint(myTF.position);
            }
        }
    }

    public virtual Vector3 GetNearestPoint(Vector3 pos)
    {
        // Small units give a point 0.5–1 units from their centre toward the asker. Larger units
        // use rigidbody or collider bounds, and the last fallback keeps this unit's x and y and
        // takes the asker's z.
        if (isSmallUnit) {
            tempVector3 = myTF.position;
            tempVector3.y = pos.y;
            tempVector3 += (pos - tempVector3).normalized * UnityEngine.Random.Range(0.5f, 1f);
        }

        else if (myRB) {
            tempVector3 = myRB.ClosestPointOnBounds(pos);
            tempVector3.y = pos.y;
        }

        else if (myCOL) {
            tempVector3 = myCOL.ClosestPointOnBounds(pos);
            tempVector3.y = pos.y;
        }

        else {
            tempVector3 = myTF.position;
            tempVector3.z = pos.z;
        }

        return tempVector3;
    }

    public virtual IEnumerator CountDestination()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.2f));
        while (true) {
            yield return new WaitForSeconds(0.5f);
            // A zero vector is treated as no aim point yet, so no destination is set. The height
            // is this unit's own y plus the agent's base offset.
            if (myNav && myNav.enabled && myTargetNearestPos != Vector3.zero) {
                myNav.destination = new Vector3(myTargetNearestPos.x, myTF.position.y + myNav.baseOffset, myTargetNearestPos.z);
            }
        }
    }

    /// <summary>
    /// Like CountDestination, but it sends the nearest point unchanged, with no base-offset height.
    /// </summary>
    public virtual IEnumerator CountNav()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.2f));
        while (true) {
            yield return new WaitForSeconds(0.5f);
            if (myTargetNearestPos != Vector3.zero && myNav && myNav.enabled) {
                myNav.destination = myTargetNearestPos;
            }
        }
    }

    public virtual IEnumerator UseForDisplay()
    {
        // Dividing by the chassis radius normalises the size: radius 2 halves the scale. The
        // component removes itself one frame later.
        myTF.localScale = myTF.localScale / chassicSpt.myRadius;
        myStat = UnitStat.canNotDoAnything;
        Destroy(GetComponent<Rigidbody>());
        Destroy(myNav);
        yield return null;
        Destroy(this);
    }

    /// <summary>
    /// Collisions are ignored while dying or when the other object has no rigidbody.
    /// </summary>
    public virtual void OnCollisionEnter(Collision collision)
    {
        if (myStat == UnitStat.waitForExplod) {
            return;
        }

        tempUnit = null;
        if (collision.rigidbody == null) {
            return;
        }

        tempUnit = (Unit)collision.rigidbody.GetComponent(typeof(Unit));
        if (tempUnit) {
            if (playerSide) {
                if (isSucideUnit == false) {
                    // A player-side, non-suicide unit that bumps something farther along +z, its
                    // direction of advance, shuts its engine for 1 s.
                    if (myTF.position.z < collision.transform.position.z) {
                        myEngineShutdown = 1;
                    }
                }
            }

            // A suicide unit detonates on touching any unit of the other side.
            if (isSucideUnit) {
                if (playerSide != tempUnit.playerSide) {
                    SucideLogic();
                }
            }
        }
    }

    /// <summary>
    /// Resets the suicide fields before delegating to the chassis check.
    /// </summary>
    public virtual void CheckSucide()
    {
        isSucideUnit = false;
        sucidePower = 0;
        sucideAP = 0;
        chassicSpt.CheckSucide();
    }

    /// <summary>
    /// Clears the missile-block flag before delegating to the chassis check. Start relies on this
    /// order before launching SerchMissile.
    /// </summary>
    public virtual void CheckBlockMissile()
    {
        iCanBlockMissile = false;
        chassicSpt.CheckBlockMissile();
    }

    /// <summary>
    /// If still alive, the unit first kills itself with twice its current hp, at AP -1 so armor is
    /// ignored, then forces hp far below zero. It then deals area damage with its suicide power
    /// over radius 1 plus the chassis radius.
    /// </summary>
    public virtual void SucideLogic()
    {
        MainCamera.singleTon.ShakeIt(1, myTF.position);
        if (chassicSpt.GetHp() > 0) {
            UnderAttack(chassicSpt.GetHp() * 2, this, myTF.position, 1, false, -1, null);
            chassicSpt.SetHp(-999999);
        }

        GameManager.singleTon.CreatAreaDamage(myTF.position, sucidePower, 1 + chassicSpt.myRadius, 2, false, sucideAP, myUnitData.myAddProp);
    }

    public virtual void CheckSmallUnit()
    {
        isSmallUnit = chassicSpt.isSmallChassic;
    }

    public virtual void ResetScale()
    {
        myTF.localScale = standardScale;
    }

    /// <summary>
    /// Waits in real time through Timer, so a paused timeScale does not delay the reset.
    /// </summary>
    public virtual IEnumerator ResetScale(float yd)
    {
        yield return StartCoroutine_Auto(Timer.singleTon.WaitForRealSeconds(yd));
        myTF.localScale = standardScale;
    }

    /// <summary>
    /// Clears the current path at once, then sets the new destination after a random delay of up to
    /// 0.2 s if the target and agent still exist.
    /// </summary>
    public virtual IEnumerator ForceChangeTarget(Unit target)
    {
        myTarget = target;
        myNav.ResetPath();
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.2f));
        if (myTarget && myNav && myNav.enabled) {
            myNav.destination = myTarget.GetNearestPoint(myTF.position);
        }
    }

    /// <summary>
    /// Expects "hp/max", such as "40/100". Input with no slash is ignored, and int.Parse throws on
    /// non-integer parts.
    /// </summary>
    public virtual void ApplyHp(string str)
    {
        var _split = Regex.Split(str, "/", RegexOptions.IgnoreCase);
        if (_split.Length > 1) {
            var newHp = int.Parse(_split[0]);
            var newMaxHp = int.Parse(_split[1]);
            // Zero hp removes the unit, hp below max is applied and shows a health bar, and full
            // hp leaves the unit untouched.
            if (newHp <= 0) {
                Destroy(gameObject);
            }

            else if (newHp < newMaxHp) {
                chassicSpt.SetHp(newHp);
                if (!myLifeBar) {
                    myLifeBar = GameManager.singleTon.CreatHealthBarForUnit(this);
                }
            }
        }
    }

    public virtual void ApplyColor(Color color)
    {
        if (chassicSpt)
            chassicSpt.ApplyColor(color);
    }

    public virtual void Recoil()
    {
        // Only static turrets recoil, pushed backward by tankRecoil × (0.5 + 0.1·rarity). For
        // example, rarity 3 gives 0.8 × tankRecoil.
        if (staticTurret) {
            myRB.velocity = myTF.forward * -tankRecoil * (0.5f + 0.1f * myRarity);
        }
    }

    public virtual void CheckFortress()
    {
        // A fortress never moves under physics, adds its total dps to the boss dps tally, and uses
        // the chassis collider for GetNearestPoint.
        if (chassicSpt && chassicSpt.isFortress) {
            isFortress = true;
            myRB.isKinematic = true;
            if (GameManager.singleTon) {
                GameManager.singleTon.bossDps += chassicSpt.CountTotalDps();
            }

            myCOL = chassicSpt.collider;
        }
    }

    public virtual void Main()
    {
    }
}
