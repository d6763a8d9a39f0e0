/*
 * Steps a material's texture offset through myOffsets in a loop, one entry every myPlayDelay
 * seconds, starting from a random entry when randomOffset is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class SpriteAnimation : MonoBehaviour
{
  public Renderer myRenderer;
  public int curOffset;
  public Vector2[] myOffsets;
  public float myPlayDelay;
  public bool randomOffset;

  public SpriteAnimation()
  {
    this.myPlayDelay = 0.05f;
    this.randomOffset = true;
  }

  public virtual void Awake()
  {
    // myOffsets must hold at least one entry, because with none the index below fails.
    if ( this.randomOffset ) this.curOffset = UnityEngine.Random.Range(0, ((Vector2[]) this.myOffsets).Length);
    this.myRenderer.material.mainTextureOffset = this.myOffsets[this.curOffset];
  }

  public virtual void OnEnable()
  {
    StartCoroutine(this.ChangeOffset());
  }

  public virtual IEnumerator ChangeOffset()
  {
    for (; ; ) {
      // At the default 0.05 seconds this gives 20 steps per second, wrapping from the last entry
      // back to the first.
      yield return new WaitForSeconds(this.myPlayDelay);
      this.curOffset++;
      if ( this.curOffset >= ((Vector2[]) this.myOffsets).Length ) this.curOffset = 0;
      this.myRenderer.material.mainTextureOffset = this.myOffsets[this.curOffset];
    }
  }
}
