/*
 * A turret slot that can be knocked out and restored without destroying the turret. FakeExplo
 * rolls against rate and, for a live turret, moves the Turret into turretSptBackup and hides its
 * object. It also plays two explosions and shows a wreck effect, created on first use and
 * reactivated after that. Repaired reverses this, hiding the wreck, but only when the slot is out
 * and both the backup and wreck effect exist. A null turretSpt is what marks the slot as out.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Object=UnityEngine.Object;

[Serializable]
public class TurretData
{
    public Transform turretPos;
    public CompatibleType turretType;
    public Turret turretSpt;
    public Turret turretSptBackup;
    public Transform fakeExploEffect;

    public virtual bool FakeExplo(float rate)
    {
        // A rate of 1 or more always passes the roll, which happens before the live check.
        if (!(UnityEngine.Random.Range(0f, 1f) <= rate)) return false;
        if ((bool)turretSpt)
        {
            turretSptBackup = turretSpt;
            turretSpt = null;
            turretPos.gameObject.SetActive(false);
            GameManager.singleTon.CallExplo(0, turretPos.position + new Vector3(0, 1f, 0), 2.5f);
            GameManager.singleTon.CallExplo(4, turretPos.position + new Vector3(0, -5f, 0), 1f, 5);
            if ((bool)fakeExploEffect) fakeExploEffect.gameObject.SetActive(true);
            else
            {
                fakeExploEffect = GameManager.singleTon.CreatTurretExplo();
                float angleY = UnityEngine.Random.Range(0, 360f);
                Vector3 angles = fakeExploEffect.localEulerAngles;
                angles.y = angleY;
                fakeExploEffect.localEulerAngles = angles;
                fakeExploEffect.position = turretPos.position;
                // Parented beside the turret so the wreck moves with the unit while the turret
                // object is hidden.
                fakeExploEffect.parent = turretPos.parent;
            }
            return true;
        }
        return false;
    }

    public virtual bool Repaired()
    {
        if (!turretSpt && turretSptBackup && fakeExploEffect)
        {
            fakeExploEffect.gameObject.SetActive(false);
            turretSpt = turretSptBackup;
            turretSptBackup = null;
            turretPos.gameObject.SetActive(true);
            return true;
        }
        return false;
    }
}
