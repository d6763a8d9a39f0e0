/*
 * Every frame, shows its renderer exactly while PveEventManager.haveNewBoss is true.
 */
using System;
using UnityEngine;

[Serializable]
public class NewBoss : MonoBehaviour
{
  public Renderer myRenderer;

  public NewBoss()
  {
  }

  public virtual void Start()
  {
  }

  public virtual void Update()
  {
    this.myRenderer.enabled = PveEventManager.haveNewBoss;
  }
}
