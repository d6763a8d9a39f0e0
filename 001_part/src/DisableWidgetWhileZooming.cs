/*
 * While MoveCamera.zooming is set, fades every listed widget toward transparency at three alpha
 * units per real-time second, clamped at zero.
 */
using System;
using UnityEngine;

[Serializable]
public class DisableWidgetWhileZooming : MonoBehaviour
{
  public float myAlpha;

  public UIWidget[] myWidget;

  [NonSerialized]
  public static int i;

  public DisableWidgetWhileZooming()
  {
    this.myAlpha = (float) 1;
  }

  public virtual void Awake()
  {
    this.myAlpha = (float) 1;
  }

  public virtual void Update()
  {
    if ( MoveCamera.zooming ) {
      // From full alpha, the widgets reach zero after about a third of a second.
      this.myAlpha -= Timer.deltaRealTime * 3;
      if ( !(this.myAlpha >= 0) ) this.myAlpha = (float) 0;
      i = 0;
      for (; i < this.myWidget.Length; i++) {
        Color color = this.myWidget[i].color;
        color.a = this.myAlpha;
        this.myWidget[i].color = color;
      }
    }
  }
}
