/*
 * Spins circleTF about its z axis at rotateSpeed degrees per second and, every frame, resets
 * partneTF's y scale to the value read in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class CircleRotate : MonoBehaviour
{
  public Transform circleTF, partneTF;
  public float ySize, rotateSpeed;

  public CircleRotate()
  {
    // At 180 degrees per second a full turn takes two seconds, and at 60 frames per second each
    // frame adds about 3 degrees.
    this.rotateSpeed = 180;
  }

  public virtual void Start()
  {
    this.ySize = this.partneTF.localScale.y;
  }

  public virtual void Update()
  {
    float num = this.circleTF.eulerAngles.z + this.rotateSpeed * Time.deltaTime;
    Vector3 vector3 = this.circleTF.eulerAngles;
    float num1;
    Vector3 vector31;
    float num2;
    vector3.z = num2 = (float) (num1 = num);
    Vector3 vector31_1;
    this.circleTF.eulerAngles = vector31_1 = vector3;
    num1 = this.ySize;
    vector31 = this.partneTF.localScale;
    float num3;
    vector31.y = num3 = (float) num1;
    Vector3 vector31_2;
    this.partneTF.localScale = vector31_2 = vector31;
  }
}
