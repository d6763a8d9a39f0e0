using System;
using UnityEngine;
using Boomlagoon.JSON;

[Serializable]
public class NewMissionWarning : MonoBehaviour
{
  /// <summary>
  /// Holds no behaviour of its own.
  /// </summary>
  public NewMissionWarning()
  {
  }
}
