/*
 * Removes its game object at start if the level-award singleton's levelAwardPicDisappear flag is
 * set; otherwise a click opens the level-award window.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelUpAward : MonoBehaviour
{
  public LevelUpAward()
  {
  }

  public virtual void Start()
  {
    if ( ChongJiJiangLiMessage.singleTon.levelAwardPicDisappear ) UnityEngine.Object.Destroy(gameObject);
  }

  public virtual void OnClick()
  {
    ChongJiJiangLiMessage.singleTon.openLevelAwardWindow();
  }
}
