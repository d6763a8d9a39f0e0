/*
 * Runs a scripted support strike: it turns to a random heading, fills in its power, performs each
 * SupportAction in order, then destroys itself. damageType 0 stays within 45 degrees of its
 * heading; other types turn roughly around. A power of 0 is taken as unset and read from
 * SupportManager by index and level. After each action the coroutine waits that action's
 * timeToNextAction, including after the last one, before destroying the object. Repeating damage
 * and screen shake run as separate coroutines on this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object=UnityEngine.Object;

[Serializable]
public class Support : MonoBehaviour
{
    public Transform myTF;
    public int myIndex;
    public int myPower;
    public int damageType;
    public SupportAction[] myActions;
    public int level = -1;
    public int faction = -1;
    private int i;

    public virtual IEnumerator Start()
    {
        if (damageType == 0)
        {
            float newY = myTF.localEulerAngles.y + UnityEngine.Random.Range(-45f, 45f);
            Vector3 angles = myTF.localEulerAngles;
            angles.y = newY;
            myTF.localEulerAngles = angles;
        }
        else
        {
            // Adding 135 to 225 degrees faces it roughly backward.
            float newY = myTF.localEulerAngles.y + UnityEngine.Random.Range(135f, 225f);
            Vector3 angles = myTF.localEulerAngles;
            angles.y = newY;
            myTF.localEulerAngles = angles;
        }
        if (myPower == 0) myPower = (int)SupportManager.singleTon.GetPowerWithLevel(myIndex, level);
        i = 0;
        while (i < myActions.Length)
        {
            DealAction(myActions[i]);
            yield return new WaitForSeconds(myActions[i].timeToNextAction);
            i++;
        }
        Destroy(gameObject);
    }

    public virtual void DealAction(SupportAction action)
    {
        if (action.type == SupportActionType.callAnimation)
        {
            GameManager.singleTon.CreatSupportPlane((int)action.value1, action.pos);
        }
        else if (action.type == SupportActionType.creatAreaDamage)
        {
            // value1 0 adds an explosion and sound and uses this support's damage type; any other
            // value deals damage with type 2 and no effect.
            if (action.value1 == 0)
            {
                GameManager.singleTon.CallExplo(6, action.pos.position, 2);
                AudioManager.PlaySound(0);
                GameManager.singleTon.CreatAreaDamage(action.pos.position, myPower, action.value3, damageType, -1, null);
            }
            else GameManager.singleTon.CreatAreaDamage(action.pos.position, myPower, action.value3, 2, -1, null);
        }
        else if (action.type == SupportActionType.repeatCreatAreaDamage)
        {
            StartCoroutine_Auto(RepeatCreatAreaDamage(action));
        }
        else if (action.type == SupportActionType.creatAreaRepair)
        {
            GameManager.singleTon.CreatAreaRepair(action.pos.position, myPower, action.value3, damageType == 0);
        }
        else if (action.type == SupportActionType.creatNuke)
        {
            GameManager.singleTon.CallNuke(action.pos.position);
        }
        else if (action.type == SupportActionType.shakeScreen)
        {
            StartCoroutine_Auto(ContinuShake(action));
        }
        else if (action.type == SupportActionType.toPlayerPos)
        {
            // Without a player unit the object is destroyed and nothing is moved.
            if (GameManager.singleTon.playerUnit == null)
            {
                Destroy(gameObject);
                return;
            }
            myTF.position = GameManager.singleTon.playerUnit.myTF.position;
            myTF.forward = GameManager.singleTon.playerUnit.myTF.forward;
        }
        else if (action.type == SupportActionType.creatMine)
        {
            GameManager.singleTon.CreatMine(action.pos.position, myPower, damageType);
        }
        else if (action.type == SupportActionType.toYZero)
        {
            // Drops the object to the height of the player's birth point.
            float groundY = GameManager.singleTon.playerBirthPos.position.y;
            Vector3 newPos = myTF.position;
            newPos.y = groundY;
            myTF.position = newPos;
        }
        else if (action.type == SupportActionType.playSound)
        {
            AudioManager.PlaySound((int)action.value1);
        }
    }

    public virtual IEnumerator RepeatCreatAreaDamage(SupportAction action)
    {
        // Only value4 0 repeats; any other value ends the coroutine at once. The loop has no exit,
        // so it runs until the object is destroyed.
        if (action.value4 == 0)
        {
            while (true)
            {
                AudioManager.PlaySound(0);
                // Explosion kind 2 plays when CreatAreaDamage returns true, kind 6 otherwise.
                if (GameManager.singleTon.CreatAreaDamage(action.pos.position, myPower, action.value3, damageType, -1, null))
                    GameManager.singleTon.CallExplo(2, action.pos.position, 1.5f);
                else GameManager.singleTon.CallExplo(6, action.pos.position, 1.5f);
                // Steps the action's transform by valueVector3, so each strike lands further along
                // and later actions using that transform see the moved spot.
                action.pos.localPosition = action.pos.localPosition + action.valueVector3;
                yield return new WaitForSeconds(action.value5);
            }
        }
    }

    public virtual IEnumerator ContinuShake(SupportAction action)
    {
        while (true)
        {
            // Stops the running shake before starting the next, weaker one.
            MainCamera.singleTon.ShakeStop();
            MainCamera.singleTon.ShakeIt(action.value2, action.pos.position);
            // Strength decays geometrically every 0.1 s: 1 with value3 0.5 gives 0.5, 0.25 and so
            // on, ending once it drops below 0.001.
            action.value2 = Mathf.Lerp(action.value2, 0, action.value3);
            if (action.value2 >= 0.001f) yield return new WaitForSeconds(0.1f);
            else break;
        }
    }

    public virtual void Main()
    {
    }
}
