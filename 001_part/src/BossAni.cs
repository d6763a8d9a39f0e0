/*
 * Runs the fade-in for the boss prompt. On start it shrinks the logo by a quarter over half a
 * second with iTween, ignoring time scale. After that half second it enables the collider, so
 * OnClick cannot fire mid-animation. Each frame, Update raises a shared alpha and pushes it into
 * the bar, background and logo materials. It also scrolls the bar texture sideways. A click hands
 * off to BattleResultManager to ask about fighting the boss.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using Boo.Lang;

using System.Collections;

[System.Serializable]
public class BossAni : MonoBehaviour
{
    public float myAlpha;
    public Material barMat;
    public Material bgMat;
    public Material logoMat;
    public GameObject logo;
    public iTween.EaseType logoFlyType;

    public IEnumerator Start()
    {
        ApplyAlpha();
        iTween.ScaleBy(logo, iTween.Hash("x", 0.25f, "y", 0.25f, "easeType", logoFlyType, "time", 0.5f, "ignoretimescale", true));
        // Waits on Timer's real-seconds coroutine, matching the tween's 0.5 s time, so the
        // collider turns on as the logo settles.
        yield return StartCoroutine( Timer.singleTon.WaitForRealSeconds(0.5f) );
        collider.enabled = true;
    }

    public void Update()
    {
        // Alpha rises 2 per real second and is capped at 1; starting from 0 it is fully opaque
        // after 0.5 s.
        myAlpha += Timer.deltaRealTime * 2;
        if (myAlpha > 1) myAlpha = 1;
        ApplyAlpha();
        Vector2 tempOffset = barMat.mainTextureOffset;
        // Scrolls the bar texture 1.5 UV units per real second to the right.
        tempOffset.x += 1.5f * Timer.deltaRealTime;
        barMat.mainTextureOffset = tempOffset;
    }

    /// <summary>
    /// Copies each material's color and changes only alpha, because Color is a struct and must be
    /// written back whole.
    /// </summary>
    public virtual void ApplyAlpha()
    {
        Color tempColor = barMat.color;
        tempColor.a = myAlpha;
        barMat.color = tempColor;

        tempColor = bgMat.color;
        tempColor.a = myAlpha;
        bgMat.color = tempColor;

        tempColor = logoMat.color;
        tempColor.a = myAlpha;
        logoMat.color = tempColor;
    }

    public void OnClick()
    {
        BattleResultManager.singleTon.AskFightBoss();
    }

}
