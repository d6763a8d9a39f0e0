/*
 * When started, posts the player's id, token, a fixed friend id and the player version as a
 * multipart form to the service's updateUserFriend path, then prints either the request error or
 * the response text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class ApplFriendTest : MonoBehaviour
{
  public ApplFriendTest()
  {
  }

  public virtual IEnumerator Start()
  {
    WWWForm form = new WWWForm();
    form.AddField("vo.userInfoEntity.userId", PlayerData.singleTon.playerId);
    form.AddField("vo.userInfoEntity.userToken", PlayerData.singleTon.playerToken);
    form.AddField("vo.entity.userFriendId", "1000000001");
    form.AddField("v", GlobalOption.playerVersion);
    // The enctype entry goes into the headers table after the body bytes are taken, so it is sent
    // only as a request header.
    Hashtable headers = form.headers;
    byte[] rawData = form.data;
    headers["enctype"] = "multipart/form-data";
    WWW w = new WWW(GlobalOption.serviceAd + "/userFriendStruts/updateUserFriend", rawData, headers);
    yield return w;
    if ( !String.IsNullOrEmpty(w.error) ) MonoBehaviour.print("Invite   " + w.error); else MonoBehaviour.print("Invite   " + w.text);
  }
}
