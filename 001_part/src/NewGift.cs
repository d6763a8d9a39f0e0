/*
 * Every frame, shows its renderer exactly while GiftManager.haveGift is true.
 */
using System;
using UnityEngine;

[Serializable]
public class NewGift : MonoBehaviour
{
  public Renderer myRenderer;

  public NewGift()
  {
  }

  public virtual void Start()
  {
  }

  public virtual void Update()
  {
    this.myRenderer.enabled = GiftManager.haveGift;
  }
}
