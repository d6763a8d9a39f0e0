/*
 * Shows a countdown label built from GameManager's total boss time minus the game start time.
 */
using System;
using System.Security.Cryptography;
using System.Linq;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class NukeCountDown : MonoBehaviour
{
    public UILabel myLabel;
    public float foo;

    public virtual void Update()
    {
        // Whole seconds are kept by truncation, so 12.8 becomes 12. Negative results are clamped
        // to 0.
        foo = Mathf.Max((int)(GameManager.totalBossTime - GameManager.singleTon.gameStartTime), 0);
        myLabel.text = GlobalFormulaForEquipSystem.floatToTime2(foo);
    }
}
