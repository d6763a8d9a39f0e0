/*
 * A click starts the report manager's Open coroutine, which runs on this component.
 */
using System;
using UnityEngine;

[Serializable]
public class ReportButton : MonoBehaviour
{
  public ReportButton()
  {
  }

  public virtual void OnClick()
  {
    StartCoroutine(ReportUIManager.singleTon.Open());
  }
}
