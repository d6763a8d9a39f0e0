using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 

[System.Serializable]
public class contralMap : MonoBehaviour
{ 
	[System.NonSerialized]
	public static contralMap contralmap; 
	public Transform screenTargetObj; 
	public GameObject[] cityObjs; 
	public Transform cityMessageObj; 
	public Camera camera1; 
	public GameObject cityMesWindow; 
	public GameObject cityWarWindow; 
	public GameObject drawObj; 
	public UILabel minMesLable; 
	public UILabel cityNameLable; 
	public UILabel gongHuiNameLable; 
	public UILabel cityMesShowLable_1; 
	public UILabel cityMesShowLable_2; 
	public UILabel cityMesShowLable_3; 
	public UILabel newcityMesShowLable_1; 
	public UILabel newcityMesShowLable_2; 
	public UILabel newcityMesShowLable_3; 
	public UILabel cityZhanKuangLab; 
	public UILabel userZhanKuangLab; 
	public UILabel newcityZhanKuangLab; 
	public UILabel newuserZhanKuangLab; 
	public UILabel[] citysLab; 
	public UILabel[] citysLabValue; 
	public UILabel[] usersLab; 
	public UILabel[] usersLabValue; 
	public FriendData enemyData; 
	public GameObject aniObj; 
	public GameObject animBj; 
	public UILabel[] AninMess; 
	public UISprite zuo_avatarSprite; 
	public UISprite you_avatarSprite; 
	private string selectCityId = string.Empty; 
	private float refreshFeozenTime ; 
	private string str2_dengJi; 
	private string str5; 
	public GameObject[] styleTexureL = new GameObject[3]; 
	public GameObject[] styleTexure = new GameObject[3]; 
	public GameObject[] styleWindow = new GameObject[3]; 
	[System.NonSerialized]
	public static int style = 1; 
	public GameObject sttack; 
	public GameObject minWindowBg; 
	public virtual void Start ()
	{
		contralmap = this;
		WindowShow(style);
		animBj.SetActive(false);
		if (style == 2)
		{
			Vector3 scale = minWindowBg.transform.localScale;
			scale.y += 20;
			minWindowBg.transform.localScale = scale;
		}
	}
	
	public virtual void Update ()
	{
		refreshFeozenTime += Time.deltaTime;
	}
	
	public virtual void WindowShow ( int num  )
	{
		if (num == 1)
		{
			cityMesWindow.SetActive(true);
			cityWarWindow.SetActive(false);
		}
		else
		{
			cityMesWindow.SetActive(false);
			cityWarWindow.SetActive(true);
		}
	}
	
	public virtual void CitySelect ( string name  )
	{
		selectCityId = name;
		if (style == 1)
		{
			StartCoroutine_Auto(minMesShow(name));
			cityMesShow(name);
		}
		else
		{
			StartCoroutine_Auto(minMesShow(name));
			StartCoroutine_Auto(cityWarMesShow(name));
			cityMesShow(name);
		}
	}
	
	public virtual IEnumerator minMesShow ( string name  )
	{
		string str3 = null;
		string str4 = null;
		for (int i = (0); (i < cityObjs.Length); i++)
		{
			if (cityObjs[i].name == name)
			{
				Vector3 screenPos = camera1.WorldToScreenPoint(cityObjs[i].transform.position);
				Vector3 Pos3 = camera1.WorldToScreenPoint(screenTargetObj.position);
				if (screenPos.x < (camera1.pixelWidth / 2))
				{
					Vector3 messagePos = cityMessageObj.localPosition;
					messagePos.x = cityObjs[i].transform.localPosition.x + 120;
					cityMessageObj.localPosition = messagePos;
				}
				else
				{
					Vector3 messagePos = cityMessageObj.localPosition;
					messagePos.x = cityObjs[i].transform.localPosition.x - 120;
					cityMessageObj.localPosition = messagePos;
				}
				if (screenPos.y > (camera1.pixelHeight / 2))
				{
					Vector3 messagePos = cityMessageObj.localPosition;
					messagePos.y = cityObjs[i].transform.localPosition.y - 50;
					cityMessageObj.localPosition = messagePos;
				}
				else
				{
					Vector3 messagePos = cityMessageObj.localPosition;
					messagePos.y = cityObjs[i].transform.localPosition.y + 50;
					cityMessageObj.localPosition = messagePos;
				}
			}
		}
		string str1 = ("[ffff00]" + (PlayerUnionData.unionConfigCity[name] as Hashtable)["name"] + "[-]");
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("city/info/", form, resultHash, true));
		if (resultHash.isValid)
		{
			if (resultHash.hash.Contains(name))
			{
				str2_dengJi = LocLang.GetLocString("yao_dengJi") + "  " + "[00FF00]" + "LV" + (resultHash.hash[name] as UnityScript.Lang.Array)[(1)] + "[-]";
				str5 = (resultHash.hash[name] as UnityScript.Lang.Array)[(0)] as string;
			}
			else
			{
				str2_dengJi = LocLang.GetLocString("yao_dengJi") + "  " + "[00FF00]" + "LV1" + "[-]";
				str5 = LocLang.GetLocString("yao_chengShiWeiZhanLing");
			}
			if (name.Substring(0, 1) == "B")
			{
				str3 = LocLang.GetLocString("yao_shangYe");
			}
			else if (name.Substring(0, 1) == "T")
			{
				str3 = LocLang.GetLocString("yao_keJi");
			}
			else if (name.Substring(0, 1) == "R")
			{
				str3 = LocLang.GetLocString("yao_ziYuan");
			}
			if (name.Substring(1, 1) == "1")
			{
				str4 = LocLang.GetLocString("yao_xiao");
			}
			else if (name.Substring(1, 1) == "2")
			{
				str4 = LocLang.GetLocString("yao_zhong");
			}
			else if (name.Substring(1, 1) == "3")
			{
				str4 = LocLang.GetLocString("yao_da");
			}
			if (style == 1)
			{
				minMesLable.text = str2_dengJi + "\n" + LocLang.GetLocString("yao_leiXing") + "  " + "[00FF00]" + str3 + "[-]" + "\n" + LocLang.GetLocString("yao_guiMo") + "  " + "[00FF00]" + str4 + "[-]";
				cityNameLable.text = str1;
				gongHuiNameLable.text = str5;
				sttack.SetActive(false);
			}
			else
			{
				minMesLable.text = str2_dengJi + "\n" + LocLang.GetLocString("yao_leiXing") + "  " + "[00FF00]" + str3 + "[-]" + "\n" + LocLang.GetLocString("yao_guiMo") + "  " + "[00FF00]" + str4 + "[-]";
				cityNameLable.text = str1;
				gongHuiNameLable.text = str5;
				sttack.SetActive(true);
			}
		}
	}
	
	public virtual void cityMesShow ( string name  )
	{
		newcityMesShowLable_1.text = ("[ffff00]" + (PlayerUnionData.unionConfigCity[name] as Hashtable)["name"] + "[-]" + LocLang.GetLocString("yao_zhanlingJL"));
		cityMesShowLable_1.text = ("[ffff00]" + (PlayerUnionData.unionConfigCity[name] as Hashtable)["name"] + "[-]" + LocLang.GetLocString("yao_zhanlingJL"));
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((PlayerUnionData.unionConfigCity[name] as Hashtable)["awd_type"], "money"))
		{
			newcityMesShowLable_2.text = LocLang.GetLocString("yao_zhanLingMS1").Replace("{1}", "[00FF00]" + (PlayerUnionData.unionConfigCity[name] as Hashtable)["awd"] + "[-]");
			cityMesShowLable_2.text = LocLang.GetLocString("yao_zhanLingMS1").Replace("{1}", "[00FF00]" + (PlayerUnionData.unionConfigCity[name] as Hashtable)["awd"] + "[-]");
		}
		else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((PlayerUnionData.unionConfigCity[name] as Hashtable)["awd_type"], "gem"))
		{
			newcityMesShowLable_2.text = LocLang.GetLocString("yao_zhanLingMS2").Replace("{1}", "[00FF00]" + (PlayerUnionData.unionConfigCity[name] as Hashtable)["awd"] + "[-]");
			cityMesShowLable_2.text = LocLang.GetLocString("yao_zhanLingMS2").Replace("{1}", "[00FF00]" + (PlayerUnionData.unionConfigCity[name] as Hashtable)["awd"] + "[-]");
		}
		else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((PlayerUnionData.unionConfigCity[name] as Hashtable)["awd_type"], "badge"))
		{
			newcityMesShowLable_2.text = LocLang.GetLocString("yao_zhanLingMS3").Replace("{1}", "[00FF00]" + (PlayerUnionData.unionConfigCity[name] as Hashtable)["awd"] + "[-]");
			cityMesShowLable_2.text = LocLang.GetLocString("yao_zhanLingMS3").Replace("{1}", "[00FF00]" + (PlayerUnionData.unionConfigCity[name] as Hashtable)["awd"] + "[-]");
		}
		if (((PlayerUnionData.unionConfigCity[name] as Hashtable)["earning"] as string).Substring(0, 1) == "s")
		{
			newcityMesShowLable_3.text = LocLang.GetLocString("yao_zhanLingMS4").Replace("{1}", "[00FF00]" + ((PlayerUnionData.unionConfigCity[name] as Hashtable)["earning"] as string).Substring(1) + "[-]").Replace("{2}", "[00FF00]" + ((PlayerUnionData.unionConfigCity[name] as Hashtable)["earning"] as string).Substring(1) + "[-]");
			cityMesShowLable_3.text = LocLang.GetLocString("yao_zhanLingMS4").Replace("{1}", "[00FF00]" + ((PlayerUnionData.unionConfigCity[name] as Hashtable)["earning"] as string).Substring(1) + "[-]").Replace("{2}", "[00FF00]" + ((PlayerUnionData.unionConfigCity[name] as Hashtable)["earning"] as string).Substring(1) + "[-]");
		}
		else if (((PlayerUnionData.unionConfigCity[name] as Hashtable)["earning"] as string).Substring(0, 1) == "t")
		{
			float percent = (float.Parse(((PlayerUnionData.unionConfigCity[name] as Hashtable)["earning"] as string).Substring(1)) * 100);
			newcityMesShowLable_3.text = LocLang.GetLocString("yao_zhanLingMS5").Replace("{1}", "[00FF00]" + percent.ToString() + "[-]");
			cityMesShowLable_3.text = LocLang.GetLocString("yao_zhanLingMS5").Replace("{1}", "[00FF00]" + percent.ToString() + "[-]");
		}
		else if (((PlayerUnionData.unionConfigCity[name] as Hashtable)["earning"] as string).Substring(0, 1) == "c")
		{
			float percent = (float.Parse(((PlayerUnionData.unionConfigCity[name] as Hashtable)["earning"] as string).Substring(1)) * 100);
			newcityMesShowLable_3.text = LocLang.GetLocString("yao_zhanLingMS6").Replace("{1}", "[00FF00]" + percent.ToString() + "[-]");
			cityMesShowLable_3.text = LocLang.GetLocString("yao_zhanLingMS6").Replace("{1}", "[00FF00]" + percent.ToString() + "[-]");
		}
	}
	
	public virtual IEnumerator cityWarMesShow ( string name  )
	{
		for (int y = (0); (y < citysLab.Length); y++)
		{
			citysLab[y].text = " ";
			citysLabValue[y].text = " ";
			usersLab[y].text = " ";
			usersLabValue[y].text = " ";
		}
		newcityZhanKuangLab.text = ("[ffff00]" + (PlayerUnionData.unionConfigCity[name] as Hashtable)["name"] + "[-]" + LocLang.GetLocString("yao_zhanKuang"));
		newuserZhanKuangLab.text = ("[ffff00]" + LocLang.GetLocString("yao_wanJiaZJ") + "[-]");
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("cid", name);
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("city/refresh/", form, resultHash, true));
		if (resultHash.isValid)
		{
			if ((resultHash.hash["guilds"] as UnityScript.Lang.Array).length < 1)
			{
				for (int a = (0); (a < citysLab.Length); a++)
				{
					citysLab[a].text = " ";
					citysLabValue[a].text = " ";
				}
			}
			else
			{
				for (int i = (0); (i < (resultHash.hash["guilds"] as UnityScript.Lang.Array).length); i++)
				{
					UnityScript.Lang.Array guild = (resultHash.hash["guilds"] as UnityScript.Lang.Array)[i] as UnityScript.Lang.Array;
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(PlayerUnionData.singleTon.playerUnionName, guild[0]))
					{
						citysLab[i].text = "[00ff00]" + guild[0];
						citysLabValue[i].text = "[00ff00]" + float.Parse(guild[1] as string).ToString() + "[-]" + LocLang.GetLocString("yao_fen");
					}
					else
					{
						citysLab[i].text = guild[0] as string;
						citysLabValue[i].text = float.Parse(guild[1] as string).ToString() + "[-]" + LocLang.GetLocString("yao_fen");
					}
				}
			}
			if ((resultHash.hash["users"] as UnityScript.Lang.Array).length < 1)
			{
				for (int b = (0); (b < citysLab.Length); b++)
				{
					usersLab[b].text = " ";
					usersLabValue[b].text = " ";
				}
			}
			else
			{
				for (int j = (0); (j < (resultHash.hash["users"] as UnityScript.Lang.Array).length); j++)
				{
					UnityScript.Lang.Array user = (resultHash.hash["users"] as UnityScript.Lang.Array)[j] as UnityScript.Lang.Array;
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(PlayerData.singleTon.playerName, user[0]))
					{
						usersLab[j].text = "[00ff00]" + user[0];
						usersLabValue[j].text = "[00ff00]" + float.Parse(user[1] as string).ToString() + "[-]" + LocLang.GetLocString("yao_sheng");
					}
					else
					{
						usersLab[j].text = user[0] as string;
						usersLabValue[j].text = float.Parse(user[1] as string).ToString() + "[-]" + LocLang.GetLocString("yao_sheng");
					}
				}
			}
		}
	}
	
	public virtual IEnumerator attackOnClick ()
	{
		if (selectCityId != string.Empty)
		{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("city/war/prepare/", form, resultHash, true));
			if (resultHash.isValid)
			{
				enemyData.ImportFriendDataNew("meow", resultHash.hash["infos"] as Hashtable);
				enemyData.SetBattleData((resultHash.hash["enemy"] as Hashtable)["tanks"] as Hashtable, (resultHash.hash["enemy"] as Hashtable)["formation"] as string, resultHash.hash["enemy"] as Hashtable);
				AninMess[0].text = PlayerData.singleTon.playerName;
				AninMess[1].text = LocLang.GetLocString("yao_level") + "  " + PlayerData.singleTon.playerLevel;
				AninMess[2].text = LocLang.GetLocString("yao_zdl") + "  " + PlayerData.singleTon.CountBattleRank();
				zuo_avatarSprite.spriteName = "0" + (PlayerData.singleTon.playerAvatar + 1);
				AninMess[3].text = (resultHash.hash["infos"] as Hashtable)["nickname"] as string;
				AninMess[4].text = LocLang.GetLocString("yao_level") + "  " + (resultHash.hash["infos"] as Hashtable)["level"];
				AninMess[5].text = LocLang.GetLocString("yao_zdl") + "  " + (resultHash.hash["infos"] as Hashtable)["all_power"];
				you_avatarSprite.spriteName = "0" + (System.Int32.Parse((resultHash.hash["infos"] as Hashtable)["element"] as string) + 1);
				animBj.SetActive(true);
				aniObj.animation.Play();
				yield return new WaitForSeconds(1);
				GlobalOption.gameMode = 40;
				GlobalOption.selectedFriend = enemyData;
				GlobalOption.setup1 = selectCityId;
				StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("MainGame"));
			}
		}
	}
	
	public virtual void refershOnClick ()
	{
		if (selectCityId != string.Empty && refreshFeozenTime > 2)
		{
			refreshFeozenTime = 0;
			StartCoroutine_Auto(cityWarMesShow(selectCityId));
		}
	}
	
	public virtual void LateUpdate ()
	{
		float clampedX = Mathf.Clamp(drawObj.transform.localPosition.x, -(500 - Mathf.Abs(screenTargetObj.localPosition.x)), 500 - Mathf.Abs(screenTargetObj.localPosition.x));
		Vector3 drawPos = drawObj.transform.localPosition;
		drawPos.x = clampedX;
		drawObj.transform.localPosition = drawPos;
		float clampedY = Mathf.Clamp(drawObj.transform.localPosition.y, -(405 - Mathf.Abs(screenTargetObj.localPosition.y)), 400 - Mathf.Abs(screenTargetObj.localPosition.y) + 250);
		drawPos = drawObj.transform.localPosition;
		drawPos.y = clampedY;
		drawObj.transform.localPosition = drawPos;
	}
	
	public virtual void SelectStyle ( int num  )
	{
		for (int a = (0); (a < styleTexureL.Length); a++)
		{
			if (a == num)
			{
				styleTexure[a].SetActive(true);
				styleTexureL[a].SetActive(false);
				styleWindow[a].SetActive(true);
			}
			else
			{
				styleTexure[a].SetActive(false);
				styleTexureL[a].SetActive(true);
				styleWindow[a].SetActive(false);
			}
		}
	}
	
	public virtual void Main ()
	{}
}
