/*
 * A click starts QianDaoJiangLiMessage's openRewardWindow coroutine, which runs on this component.
 */
using System;
using UnityEngine;

[Serializable]
public class SevenDaysAward : MonoBehaviour
{
  public SevenDaysAward()
  {
  }

  public virtual void OnClick()
  {
    StartCoroutine(QianDaoJiangLiMessage.singleTon.openRewardWindow());
  }
}
