/*
 * When started, posts the player's id and token under vo.entity keys, a vo.strange value of 3 and
 * the player version to the service's userInfoStrangeFriend.action path, and prints the error or
 * response text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class StrangerTest : MonoBehaviour
{
  public StrangerTest()
  {
  }

  public virtual IEnumerator Start()
  {
    WWWForm form = new WWWForm();
    form.AddField("vo.entity.userId", PlayerData.singleTon.playerId);
    form.AddField("vo.entity.userToken", PlayerData.singleTon.playerToken);
    form.AddField("vo.strange", 3);
    form.AddField("v", GlobalOption.playerVersion);
    Hashtable headers = form.headers;
    byte[] rawData = form.data;
    headers["enctype"] = "multipart/form-data";
    WWW w = new WWW(GlobalOption.serviceAd + "/userInfoStruts/userInfoStrangeFriend.action", rawData, headers);
    yield return w;
    if ( !String.IsNullOrEmpty(w.error) ) MonoBehaviour.print("Strange   " + w.error); else MonoBehaviour.print("Strange   " + w.text);
  }
}
