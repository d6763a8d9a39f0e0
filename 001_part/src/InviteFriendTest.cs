/*
 * Starting this component posts the player's id, token, a fixed friend id and the player version
 * to the service's insertUserFriend path as a multipart form, then prints the error or response
 * text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class InviteFriendTest : MonoBehaviour
{
  public InviteFriendTest()
  {
  }

  public virtual IEnumerator Start()
  {
    WWWForm form = new WWWForm();
    form.AddField("vo.userInfoEntity.userId", PlayerData.singleTon.playerId);
    form.AddField("vo.userInfoEntity.userToken", PlayerData.singleTon.playerToken);
    form.AddField("vo.entity.userFriendId", "1000000002");
    form.AddField("v", GlobalOption.playerVersion);
    Hashtable headers = form.headers;
    byte[] rawData = form.data;
    headers["enctype"] = "multipart/form-data";
    WWW w = new WWW(GlobalOption.serviceAd + "/userFriendStruts/insertUserFriend", rawData, headers);
    // Yielding the WWW suspends the coroutine until the request finishes, so error and text are
    // read only after completion.
    yield return w;
    if ( !String.IsNullOrEmpty(w.error) ) MonoBehaviour.print("Invite   " + w.error); else MonoBehaviour.print("Invite   " + w.text);
  }
}
