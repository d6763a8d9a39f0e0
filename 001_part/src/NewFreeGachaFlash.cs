/*
 * From player level 4, while freegacha is not above zero, pulses the sprite between greys 0.5 and
 * 0.7, or holds it at 0.5 while TurtManager.displaying is set.
 */
using System;
using UnityEngine;

[Serializable]
public class NewFreeGachaFlash : MonoBehaviour
{
  public Renderer mySprite;

  public NewFreeGachaFlash()
  {
  }

  public virtual void Start()
  {
  }

  public virtual void Update()
  {
    if ( PlayerData.singleTon.playerLevel < 4 ) return;
    if ( !(Timer.singleTon.freegacha > 0) ) {
      // Lerp clamps negative sine values, so each roughly 1.05-second cycle spends half its time
      // at 0.5.
      if ( TurtManager.displaying ) this.mySprite.material.color = new Color(0.5f, 0.5f, 0.5f, (float) 1); else this.mySprite.material.color = Color.Lerp(new Color(0.5f, 0.5f, 0.5f, (float) 1), new Color(0.7f, 0.7f, 0.7f, (float) 1), Mathf.Sin(Time.timeSinceLevelLoad * 6f));
    }
  }
}
