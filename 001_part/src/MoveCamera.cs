/*
 * On click, sets a zoom target of scaleRate times the current orthographic size and raises the
 * static zooming flag. From then on, Update eases the camera's x and y toward myTF and its size
 * toward that target every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class MoveCamera : MonoBehaviour
{
  [NonSerialized]
  public static bool zooming;

  public Transform myTF;
  public Camera myCamera;
  public float targetCamSize, moveSpeed, zoomSpeed, scaleRate;
  public bool bol;

  public MoveCamera()
  {
    this.moveSpeed = 2;
    this.zoomSpeed = 2;
    this.scaleRate = 0.3f;
  }

  public virtual void Awake()
  {
    // The static flag is reset here because static fields keep their value across scene loads.
    zooming = false;
    if ( !(UnityEngine.Object) this.myTF ) this.myTF = this.transform;
  }

  public virtual void Update()
  {
    if ( this.bol ) {
      // Each frame closes moveSpeed times deltaTime of the gap, about 3 percent at speed 2 and 60
      // frames per second, so the approach slows as it nears. The z position is left unchanged.
      float num = Mathf.Lerp(this.myCamera.transform.position.x, this.myTF.position.x, this.moveSpeed * Time.deltaTime);
      Vector3 vector3 = this.myCamera.transform.position;
      float num1;
      Vector3 vector31;
      float num2;
      vector3.x = num2 = (float) (num1 = num);
      Vector3 vector31_1;
      this.myCamera.transform.position = vector31_1 = vector3;
      num1 = Mathf.Lerp(this.myCamera.transform.position.y, this.myTF.position.y, this.moveSpeed * Time.deltaTime);
      vector31 = this.myCamera.transform.position;
      float num3;
      vector31.y = num3 = (float) num1;
      Vector3 vector31_2;
      this.myCamera.transform.position = vector31_2 = vector31;
      this.myCamera.orthographicSize = Mathf.Lerp(this.myCamera.orthographicSize, this.targetCamSize, this.zoomSpeed * Time.deltaTime);
    }
  }

  public virtual void OnClick()
  {
    this.bol = true;
    // A size of 10 with scaleRate 0.3 gives a target of 3. A second click computes its target from
    // the current, partly zoomed size.
    this.targetCamSize = this.myCamera.orthographicSize * this.scaleRate;
    zooming = true;
  }
}
