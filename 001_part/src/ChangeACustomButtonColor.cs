/*
 * Tints a renderer's material while its button is held. Pressing records the state, LateUpdate
 * paints tapColor every frame while held, and releasing restores startColor at once.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangeACustomButtonColor : MonoBehaviour
{
  public UnityEngine.Color startColor;
  public UnityEngine.Color tapColor;
  public UnityEngine.Renderer changeMatRenderer;
  private bool pressDown;

  public ChangeACustomButtonColor()
  {
    // Defaults are mid-grey at rest and full white while pressed.
    this.startColor = new UnityEngine.Color(0.5f, 0.5f, 0.5f, (float) 1);
    this.tapColor = new UnityEngine.Color((float) 1, (float) 1, (float) 1, (float) 1);
  }

  public virtual void OnPress(bool down)
  {
    this.pressDown = down;
    if ( !down ) this.changeMatRenderer.material.color = this.startColor;
  }

  public virtual void LateUpdate()
  {
    if ( this.pressDown ) this.changeMatRenderer.material.color = this.tapColor;
  }
}
