/*
 * Mirrors FriendManager.newFriendInvite into the renderer every frame. One frame after start it
 * sets the same state and, unless alwaysTest is set, removes this component so the updates stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class NewFriendWarning : MonoBehaviour
{
  public Renderer myRenderer;
  public bool alwaysTest;

  public NewFriendWarning()
  {
  }

  public virtual IEnumerator Start()
  {
    yield return null;
    if ( FriendManager.newFriendInvite ) this.myRenderer.enabled = true; else this.myRenderer.enabled = false;
    if ( !this.alwaysTest ) UnityEngine.Object.Destroy(this);
  }

  public virtual void Update()
  {
    this.myRenderer.enabled = FriendManager.newFriendInvite;
  }
}
