/*
 * Animates a pop-out group through one progress value between 0 and 1, with the sign of speed
 * setting the direction. Clicks start or reverse the motion, LateUpdate advances it, and a scene
 * load closes the group if it is open.
 */
using System;
using UnityEngine;

[Serializable]
public class MoreButton : MonoBehaviour
{
  public GameObject moreGroup;
  public UIPanel moreGroupPanel;
  public Transform moreGroupButtons;
  public float speed;
  public float speedScale;
  public float lerping;

  public MoreButton()
  {
    this.speedScale = 3;
  }

  public virtual void LateUpdate()
  {
    if ( (double) this.speed != 0 ) {
      this.lerping += this.speed * Time.deltaTime;
      if ( !((double) this.lerping > 0) ) {
        this.lerping = (float) 0;
        this.speed = (float) 0;
        this.moreGroup.SetActive(false);
      }
      if ( !((double) this.lerping < 1) ) {
        this.lerping = (float) 1;
        this.speed = (float) 0;
      }
      this.moreGroupPanel.alpha = this.lerping;
      // At progress 0 the buttons sit at y -90 and at 1 they sit at y 0. With speedScale 3, a full
      // open or close takes about a third of a second.
      float num = 90 * (this.lerping - 1);
      Vector3 vector3 = this.moreGroupButtons.localPosition;
      float num1;
      Vector3 vector31;
      float num2;
      vector3.y = num2 = (float) (num1 = num);
      Vector3 vector31_1;
      this.moreGroupButtons.localPosition = vector31_1 = vector3;
    }
  }

  public virtual void OnLevelWasLoaded()
  {
    if ( (double) this.lerping != 0 ) this.OnClick();
  }

  public virtual void OnClick()
  {
    // Only a fully closed group opens; any other progress, including mid-opening, sends it
    // closing.
    if ( (double) this.lerping == 0 ) {
      this.speed = this.speedScale;
      this.moreGroup.SetActive(true);
    }
    else this.speed = -this.speedScale;
  }
}
