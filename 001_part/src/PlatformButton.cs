/*
 * Destroys its own game object when it starts; a click, if one arrives first, does the same.
 */
using System;
using UnityEngine;

[Serializable]
public class PlatformButton : MonoBehaviour
{
  public UITexture myIcon;
  public Texture[] myTexture;

  public PlatformButton()
  {
  }

  public virtual void Start()
  {
    UnityEngine.Object.Destroy(gameObject);
  }

  public virtual void OnClick()
  {
    UnityEngine.Object.Destroy(gameObject);
  }

  public virtual void OnDestroy()
  {
  }
}
