/*
 * Queries a server with three requests in sequence and appends selected fields to a GUIText. Each
 * response is parsed with JSON.ParseJSON and read through its vo object. The last request posts
 * the player's UDID and shows fields from the returned user entity.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class wwwTest : MonoBehaviour {
	public string html;
	public string json;
	public GUIText outPut;
	// Use this for initialization
	public virtual IEnumerator Start () {
		WWW w= new WWW("http://203.0.113.10:8080/metalGear/systemStruts/systeminfo.action");
			
			yield return w;
			
		// Ends the whole sequence when the first request reports an error.
		if (!string.IsNullOrEmpty(w.error))
			yield break;
			
		Hashtable hash1 = JSON.ParseJSON(w.text);
		
		outPut.text += "服务器状态是:" +((hash1["vo"] as Hashtable)["systemInfo"])+"\n";
			
		w= new WWW("http://203.0.113.10:8080/metalGear/systemStruts/systemtime.action");
		
		yield return w;
		
		hash1 = JSON.ParseJSON(w.text);
		
		outPut.text += "服务器系统时间是:" +((hash1["vo"] as Hashtable)["systemDateTime"])+"\n";
		
		WWWForm form = new WWWForm();      
		
		// Sending the UDID as a form field makes this request a POST.
		form.AddField("vo.entity.userUdid", GlobalOption.playerUdid);        
		
		w= new WWW("http://203.0.113.10:8080/metalGear/userInfoStruts/userinfo.action",form);
			
		yield return w;
		
		hash1 = JSON.ParseJSON(w.text);
		
		outPut.text += "玩家udid是:" + (((hash1["vo"] as Hashtable)["entity"] as Hashtable)["userUdid"])+"\n";
		
		outPut.text += "玩家服务器id是:" + (((hash1["vo"] as Hashtable)["entity"] as Hashtable)["userId"])+"\n";
		
		outPut.text += "玩家token是:" + (((hash1["vo"] as Hashtable)["entity"] as Hashtable)["userToken"])+"\n";
	}
}
