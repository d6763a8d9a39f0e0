using System;
using UnityEngine;
using Boomlagoon.JSON;

[Serializable]
public class NewMissionWarningFlash : MonoBehaviour
{
  /// <summary>
  /// Holds no behaviour of its own.
  /// </summary>
  public NewMissionWarningFlash()
  {
  }
}
