/*
 * Each frame sets the material alpha to 0.8 plus half the sine of flashSpeed times level time.
 * This swings from 0.3 to 1.3, with a period of about 2.1 seconds at speed 3.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomFlashSin : MonoBehaviour
{
  public Material myMat;
  public float flashSpeed;

  public RandomFlashSin()
  {
    this.flashSpeed = 3;
  }

  public virtual void Start()
  {
    this.myMat = this.renderer.material;
  }

  public virtual void Update()
  {
    float num = Mathf.Sin(this.flashSpeed * Time.timeSinceLevelLoad) * 0.5f + 0.8f;
    Color color = this.myMat.color;
    float num1;
    color.a = num1 = (float) num;
    Color color1;
    this.myMat.color = color1 = color;
  }
}
