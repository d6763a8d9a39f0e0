/*
 * Every frame, hides its renderer below player level 4; from level 4 on, it shows the renderer
 * only while Timer.singleTon.freegacha is not above zero.
 */
using System;
using UnityEngine;

[Serializable]
public class NewFreeGacha : MonoBehaviour
{
  public Renderer myRenderer;

  public NewFreeGacha()
  {
  }

  public virtual void Start()
  {
  }

  public virtual void Update()
  {
    if ( PlayerData.singleTon.playerLevel < 4 ) this.myRenderer.enabled = false; else this.myRenderer.enabled = !(Timer.singleTon.freegacha > 0);
  }
}
