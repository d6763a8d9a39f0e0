/*
 * Keeps the most recently awakened instance in a static field. When sound is enabled, its
 * coroutine activates alarmObj and holds a UICamera flag true for half a second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class AlarmCenter : MonoBehaviour
{
  [NonSerialized]
  public static AlarmCenter singleTon;
  public GameObject alarmObj;

  public AlarmCenter()
  {
  }

  public virtual void Awake()
  {
    singleTon = this;
  }

  public virtual IEnumerator BeepStart()
  {
    if ( GlobalOption.enableSound ) {
      alarmObj.SetActive(true);
      UICamera.noFuckingControl = true;
      yield return new WaitForSeconds(0.5f);
      UICamera.noFuckingControl = false;
    }
  }
}
