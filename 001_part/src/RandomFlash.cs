/*
 * Flashes a material's alpha back to 1 at random intervals between minNextFlash and maxNextFlash
 * seconds, while Update lowers it by dimSpeed per second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class RandomFlash : MonoBehaviour
{
  public Material myMat;
  public float dimSpeed;
  public float maxNextFlash;
  public float minNextFlash;

  public RandomFlash()
  {
    this.dimSpeed = 1;
    this.maxNextFlash = 3;
    this.minNextFlash = 1.5f;
  }

  public virtual IEnumerator Start()
  {
    // This runs before the coroutine's first yield, so myMat is set before Update first reads it.
    this.myMat = this.renderer.material;
    for (; ; ) {
      // The defaults give a wait from 1.5 to 3 seconds. With dimSpeed 1, a flash fades fully
      // within one second, before the earliest next flash can come.
      yield return new WaitForSeconds(UnityEngine.Random.Range(this.minNextFlash, this.maxNextFlash));
      int num;
      int num1 = num = 1;
      Color color;
      Color color1 = color = this.myMat.color;
      float num2;
      color1.a = num2 = (float) num1;
      Color color2;
      this.myMat.color = color2 = color1;
    }
  }

  public virtual void Update()
  {
    float num = this.myMat.color.a - Time.deltaTime * this.dimSpeed;
    Color color = this.myMat.color;
    float num1;
    color.a = num1 = (float) num;
    Color color1;
    this.myMat.color = color1 = color;
  }
}
