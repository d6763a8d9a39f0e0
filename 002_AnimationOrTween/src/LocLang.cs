/*
 * Loads tab-separated localisation tables from Resources into one static dictionary keyed by each
 * line's first column, and returns the column for the current language. The first instance becomes
 * persistent, loads the tables and selects language 1; later copies destroy themselves. SetLang
 * updates the static index, sends OnLangChange to registered objects and saves the index in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class LocLang : MonoBehaviour {
	public static LocLang singleTon;
	public static int langIndex;
	/// <summary>
	/// Each value is the whole split line, so index 0 is the key and language n sits at index n+1.
	/// </summary>
	static Dictionary<string,string[]> langDic = new Dictionary<string,string[]>();
	public static List<GameObject> langChangeCbs = new List<GameObject>();
	public List<string> langList = new List<string>();
	
	int i;
	public string test;
	void Awake(){
		if(!singleTon){
			singleTon=this;
			GameObject.DontDestroyOnLoad(gameObject);
			
			Inti();
			SetLang(1);
		}else if(singleTon!=this){
			GameObject.Destroy(gameObject);
		}
	}
	
	void Inti(){
		langDic.Clear();
		TextAsset[] txtAs=Resources.LoadAll<TextAsset>("TxtData/LocLang");
		for(i=0;i<txtAs.Length;i++){
			ImportDic(txtAs[i].text,true);
		}
		
		// Loaded second, so keys repeated here replace those from LocLang, with a warning.
		txtAs=Resources.LoadAll<TextAsset>("TxtData/LocLangChange");
		for(i=0;i<txtAs.Length;i++){
			ImportDic(txtAs[i].text,true);
		}
	}
	
	//echanging 的内容同样有效
	public void ImportDic(string content,bool checkDup){		
		string[] lines=Regex.Split(content,"\r?\n",RegexOptions.IgnoreCase);
		int ii;
		for(ii=0;ii<lines.Length;ii++){
			if(lines[ii].Length>0){
				string[] theLine=Regex.Split(lines[ii],"\t",RegexOptions.IgnoreCase);
				if(theLine.Length>0&&!string.IsNullOrEmpty(theLine[0])){
					if(checkDup&&langDic.ContainsKey(theLine[0])){
						Debug.LogWarning("发现词条重复 【"+theLine[0]+"】");
					}
					langDic[theLine[0]]=theLine;	
				}
			}
		}
	}
	
	public static void SetLang(int index){
		langIndex=Mathf.Max(0,index);
		// Walks backwards so removing destroyed objects does not skip the next entry.
		for(int i=langChangeCbs.Count-1;i>=0;i--){
			if(langChangeCbs[i]==null){
				langChangeCbs.RemoveAt(i);
				continue;
			}
			langChangeCbs[i].SendMessage("OnLangChange",SendMessageOptions.DontRequireReceiver);
		}
		PlayerPrefs.SetInt("LocLang",index);
	}
	
	public void SetLang(string str){
		for(i=0;i<langList.Count;i++){
			if(langList[i]==str){
				SetLang(i);
				break;
			}
		}
	}
	
	public static string GetLocString(string key){
		if(langDic.ContainsKey(key)){
			// With langIndex 1 the line needs at least three columns; a shorter line returns an
			// empty string, as does a missing key.
			if(langDic[key].Length>langIndex+1){
				return langDic[key][langIndex+1].Replace("\\n","\n");
			}else{
				return string.Empty;
			}
				
		}else{
			return string.Empty;
		}
	}
	
	public static Texture2D GetLocPic(string key){
		Texture2D pic=(Texture2D)Resources.Load("LocPics/"+langIndex+"/"+key,typeof(Texture2D));
		if(pic==null)
			pic=(Texture2D)Resources.Load("nopic",typeof(Texture2D));
		return pic;
	}
	
	public string GenChangeLangStr(){
		string result=string.Empty;
		for(i=0;i<langList.Count;i++){
			// Names are joined with "<meow>" between them, e.g. "A<meow>B".
			if(i!=0)result+="<meow>";
			result+=langList[i];
		}
		return result;
	}
	
	public string GetCurLangName(){
		if(langIndex<langList.Count)
			return langList[langIndex];
		else
			return string.Empty;
	}
	
}
