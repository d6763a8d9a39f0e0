/*
 * Lights a menu button when the loaded scene is in myScenes and myKeyCode is empty or matches the
 * key code held by NGUITapAndGoToAnotherScene. The check runs on every enable and every scene
 * load, and it waits one frame before changing anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class MenuButtonLighter : MonoBehaviour
{
  public List<string> myScenes;
  public string myKeyCode;
  public Collider myButtonCollider;
  public string mySpriteNameNormal;
  public string mySpriteNameSelected;
  public GameObject myLight;
  public UILabel myLabel;
  public NGUITapAndGoToAnotherSceneIfEverythineFine myJumpSceneSpt;
  public Vector3 iconSize;

  public MenuButtonLighter()
  {
    this.myScenes = new List<string>();
  }

  public virtual void Awake()
  {
  }

  /// <summary>
  /// When lit, the scene-jump script is disabled; otherwise the light is hidden and the script is
  /// re-enabled. The null checks on myJumpSceneSpt let the button work without one.
  /// </summary>
  public virtual IEnumerator OnLevelWasLoaded()
  {
    if ( this.myScenes.Contains(Application.loadedLevelName) ) {
      if ( String.IsNullOrEmpty(this.myKeyCode) || this.myKeyCode == NGUITapAndGoToAnotherScene.sceneKeyCode ) {
        yield return null;
        this.myLight.SetActive(true);
        if ( (UnityEngine.Object) this.myJumpSceneSpt ) this.myJumpSceneSpt.enabled = false;
        yield break;
      }
    }
    yield return null;
    this.myLight.SetActive(false);
    if ( (UnityEngine.Object) this.myJumpSceneSpt ) this.myJumpSceneSpt.enabled = true;
  }

  public virtual void OnEnable()
  {
    StartCoroutine(OnLevelWasLoaded());
  }
}
