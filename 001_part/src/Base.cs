/*
 * Tracks a base's hit points and starts the battle result when they run out; its lifecycle hooks
 * and repair do nothing. Both the area-attack and five-argument paths end in the seven-argument
 * UnderAttack, so every hit passes through one HP check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Object=UnityEngine.Object;

[Serializable]
public class Base : Unit
{
    public float myHP = 100f;
    public float myMaxHP = 100f;
    public Transform[] myModel;

    public override IEnumerator Start()
    {
        return UnityRuntimeServices.EmptyEnumerator;
    }

    public virtual void Inti(int faction)
    {
    }

    public override void Update()
    {
    }

    public virtual void FixedUpdate()
    {
    }

    public override float UnderAreaAttack(int areaIndex, float damage, Unit owner, Vector3 pos, float damageRadius, bool dim, float AP, PropAddDic buff)
    {
        // An area attack carries an index, and a repeat of the last index returns 0 without
        // damage; for example, index 7 twice in a row hits once.
        if (lastAreaDamage != areaIndex)
        {
            lastAreaDamage = areaIndex;
            return UnderAttack(damage, owner, pos, damageRadius, false, 0, buff);
        }
        return 0;
    }

    public virtual float UnderAttack(float damage, Unit owner, Vector3 pos, float damageRadius, bool needForce)
    {
        return UnderAttack(damage, owner, pos, damageRadius, false, 0, null);

    }

    public override float UnderAttack(float damage, Unit owner, Vector3 pos, float damageRadius, bool needForce, float AP, PropAddDic buff)
    {
        // HP at or below zero makes every later hit return 0, so BattleResult starts only on the
        // hit that crosses zero, with the opposite of playerSide.
        if (myHP > 0)
        {
            myHP -= damage;
            if (myHP <= 0)
            {
                if ((bool)GameManager.singleTon) StartCoroutine_Auto(GameManager.singleTon.BattleResult(!playerSide));
                Debug.Log("基地爆炸咯");
            }
            return damage;
        }
        return 0;
    }

    public override void BeAreaRepair(int areaIndex, float amount)
    {
    }
}
