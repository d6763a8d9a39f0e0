/*
 * While FriendManager.newFriendInvite is set, pulses the sprite colour between greys 0.5 and 0.7
 * on a sine of level time, holding it at 0.5 while TurtManager.displaying is set. Otherwise the
 * colour is left as it is.
 */
using System;
using UnityEngine;

[Serializable]
public class NewFriendFlash : MonoBehaviour
{
  public Renderer mySprite;

  public NewFriendFlash()
  {
  }

  public virtual void Start()
  {
  }

  public virtual void Update()
  {
    if ( FriendManager.newFriendInvite ) {
      if ( TurtManager.displaying ) this.mySprite.material.color = new Color(0.5f, 0.5f, 0.5f, (float) 1); else this.mySprite.material.color = Color.Lerp(new Color(0.5f, 0.5f, 0.5f, (float) 1), new Color(0.7f, 0.7f, 0.7f, (float) 1), Mathf.Sin(Time.timeSinceLevelLoad * 6f));
    }
  }
}
