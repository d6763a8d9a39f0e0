/*
 * When started, posts the player's id, token and version as a multipart form to the service's
 * getUserFriendInfo.action path, and prints either the request error or the returned text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class FriendTest : MonoBehaviour
{
  public FriendTest()
  {
  }

  public virtual IEnumerator Start()
  {
    WWWForm form = new WWWForm();
    form.AddField("vo.userInfoEntity.userId", PlayerData.singleTon.playerId);
    form.AddField("vo.userInfoEntity.userToken", PlayerData.singleTon.playerToken);
    form.AddField("v", GlobalOption.playerVersion);
    // Unlike the other friend requests, this form carries no friend id.
    Hashtable headers = form.headers;
    byte[] rawData = form.data;
    headers["enctype"] = "multipart/form-data";
    WWW w = new WWW(GlobalOption.serviceAd + "/userFriendStruts/getUserFriendInfo.action", rawData, headers);
    yield return w;
    if ( !String.IsNullOrEmpty(w.error) ) MonoBehaviour.print("Friend   " + w.error); else MonoBehaviour.print("Friend   " + w.text);
  }
}
