/*
 * A coroutine fills a city panel. It sets three localized headers, posts an empty form to
 * "city/info/" and waits for the reply. If the reply is valid, it walks cityStr. A city whose key
 * the server reply contains shows its holder's name, in green when it is the player's union and in
 * yellow otherwise. A city with no entry shows a yellow "unoccupied" text.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class initialCityMes : MonoBehaviour
{
	public UILabel[] cityLabel;
	
	/// <summary>
	/// These keys index the reply and PlayerUnionData.unionConfigCity. cityLabel, cityGongHui and
	/// cityPicObj are read at the same index, so each must be at least this long.
	/// </summary>
	public string[] cityStr;
	
	public Texture[] cityPic;
	
	public UITexture[] cityPicObj;
	
	public UILabel[] cityGongHui;
	
	public UILabel zhanKuangLabel;
	
	public UILabel chengYuanLabel;
	
	public UILabel chengShiLabel;
	
	public IEnumerator Start ()
	{
		zhanKuangLabel.text = LocLang.GetLocString("yao_zhanKuang");
		chengYuanLabel.text = LocLang.GetLocString("yao_chengYuan");
		chengShiLabel.text = LocLang.GetLocString("yao_chengShi");
		
		WWWForm form = new WWWForm ();

		NetDataHash resultHash = new NetDataHash ();
		yield return StartCoroutine (NetDatatransformer.singleTon.SendData ("city/info/", form, resultHash, true));
		
		if (resultHash.isValid) {
			for (int i = 0; i < cityStr.Length; i++) {
				if (resultHash.hash.Contains (cityStr [i])) {
					// The first element of the city's array is compared with the player's union
					// name. A match also selects cityPic[3], so cityPic needs four entries.
					if (object.Equals ((resultHash.hash [cityStr [i]] as UnityScript.Lang.Array)[0], PlayerUnionData.singleTon.playerUnionName)) {
						cityGongHui [i].text = "[00ff00]" + (resultHash.hash [cityStr [i]] as UnityScript.Lang.Array)[0];
						cityLabel [i].text = System.Convert.ToString ((PlayerUnionData.unionConfigCity [cityStr [i]] as Hashtable)["name"]);
						cityPicObj[i].material.mainTexture = cityPic [3];
						cityPicObj[i].enabled = false;
						cityPicObj[i].enabled = true;
					} else {
						cityGongHui [i].text = "[ffff00]" + (resultHash.hash [cityStr [i]] as UnityScript.Lang.Array)[0];
						cityLabel [i].text = System.Convert.ToString ((PlayerUnionData.unionConfigCity [cityStr [i]] as Hashtable)["name"]);
						// The picture is chosen by the key's second character: "1", "2" or "3"
						// selects cityPic[0], [1] or [2]. Any other character leaves the texture
						// unchanged, and a key shorter than two characters throws.
						if (cityStr [i].Substring (1, 1) == "1")
							cityPicObj [i].material.mainTexture = cityPic [0];
						else if (cityStr [i].Substring (1, 1) == "2")
							cityPicObj [i].material.mainTexture = cityPic [1];
						else if (cityStr [i].Substring (1, 1) == "3")
							cityPicObj [i].material.mainTexture = cityPic [2];
					}
				} else {
					// A city absent from the reply is treated as unoccupied.
					cityGongHui [i].text = "[ffff00]" + LocLang.GetLocString("yao_chengShiWeiZhanLing");
					cityLabel [i].text = System.Convert.ToString ((PlayerUnionData.unionConfigCity [cityStr [i]] as Hashtable)["name"]);
					if (cityStr [i].Substring (1, 1) == "1")
						cityPicObj [i].material.mainTexture = cityPic [0];
					else if (cityStr [i].Substring (1, 1) == "2")
						cityPicObj [i].material.mainTexture = cityPic [1];
					else if (cityStr [i].Substring (1, 1) == "3")
						cityPicObj [i].material.mainTexture = cityPic [2];
				}
			}
		}
	}
}
