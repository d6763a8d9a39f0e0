/*
 * Drives a two-tab union panel, with WindowShow choosing either the build tab or the supply tab
 * and filling its labels from PlayerUnionData tables and LocLang strings. On the build tab,
 * BuildValue spends money or gems on one of three options and then runs almsType. almsType posts
 * to the server, updates union exp, the rank list and the level header, and greys out the option
 * buttons through almsButtonShow. On the supply tab, BuJiButtonClick spends dkp, posts a request
 * and swaps the lit button for the grey one. The level string set in buildSetMes is reused as a
 * config key by almsType and buJiSetMes, and the levelUpdata and yiBulid flags keep server results
 * on screen when the build tab is redrawn.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;


[Serializable]
public class daTing : MonoBehaviour
{
	
	/// <summary>
	/// Assigned in Start, so it stays null until an instance has started and then refers to the
	/// most recently started one.
	/// </summary>
	[NonSerialized]
	public static daTing dating;
	
	
	
	/// <summary>
	/// Holds the stored alms id in buildSetMes, then almsButtonShow overwrites it with the
	/// zero-based button index.
	/// </summary>
	[NonSerialized]
	static int id_value;
	
	/// <summary>
	/// Tab shown by Start: 1 is the build tab and any other value is the supply tab.
	/// </summary>
	public int selectButtonNum = 1;
	public UILabel head_labelBuild;
	public UILabel head_labelBuJi;
	
	public UILabel bj_label0;
	public UILabel bj_label1;
	public UILabel bj_label2;
	public UILabel bj_label2_1;
	public UILabel bj_label3;
	
	public UILabel bj_lingQuLableLinght;
	public UILabel bj_lingQuLableHui;
	public GameObject bj_buttonHui;
	public GameObject bj_buttonLingt;
	
	public UILabel bu_Style1;
	public UILabel bu_label1000;
	public UILabel bu_label1000_Ms;
	
	public UILabel bu_Style2;
	public UILabel bu_label20;
	public UILabel bu_label20_Ms;
	
	public UILabel bu_Style3;
	public UILabel bu_label200;
	public UILabel bu_label200_Ms;
	
	public UILabel bu_topLabel;
	public UILabel bu_topLabel_lv;
	public UILabel bu_paihang;
	public UILabel bu_paiHangList;
	public UILabel bu_paiHangListValue;
	
	/// <summary>
	/// Parallel to bu_font: index i is the button for option i+1. almsButtonShow loops over
	/// bu_picture.Length and indexes bu_font with the same i, so bu_font must be at least as long.
	/// </summary>
	public GameObject[] bu_picture = new GameObject[3];
	public UILabel[] bu_font = new UILabel[3];
	
	public GameObject build;
	public GameObject buJi;
	
	/// <summary>
	/// Union level as a string, used as the key into unionConfigSupply. It is assigned only in
	/// buildSetMes when levelUpdata is false.
	/// </summary>
	string level;
	
	
	
	
	
	/// <summary>
	/// Set after a successful alms request. Once it is true, BuildPaiHangLable stops overwriting
	/// the rank labels that almsType filled from the server reply.
	/// </summary>
	bool yiBulid;
	/// <summary>
	/// When true, buildSetMes shows the two cached header strings below instead of rebuilding the
	/// header from PlayerUnionData.
	/// </summary>
	bool levelUpdata;
	string levelUpdataLV;
	string levelUpdataValue;
	

	// Use this for initialization
	void Start ()
	{
		// Assigned before WindowShow so the static reference is usable while the first tab is
		// being filled.
		dating=this;
		head_labelBuild.text=LocLang.GetLocString("yao_build");
		head_labelBuJi.text=LocLang.GetLocString("yao_buJi");
		WindowShow(selectButtonNum);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	
	/// <summary>
	/// num 1 shows the build tab and also refreshes its rank list; every other value shows the
	/// supply tab.
	/// </summary>
	public void WindowShow(int num){
		if(num==1){
			build.SetActive(true);
			buJi.SetActive(false);
			buildSetMes();
			BuildPaiHangLable();
			return;
		}else{
			build.SetActive(false);
			buJi.SetActive(true);
			buJiSetMes();
			return;
		}
	}
	
	
	
	public void buildSetMes(){
		
		
		//***********上部分*
		if(levelUpdata){
			bu_topLabel_lv.text= levelUpdataLV;
			bu_topLabel.text=levelUpdataValue;
		}else{
			bu_topLabel_lv.text="[ffff00]"+"LV"+ PlayerUnionData.singleTon.playerUnionLevel.ToString()+"[-]";
			
			
			level=PlayerUnionData.singleTon.playerUnionLevel.ToString();

		
		
		
			// For example, exp 900 at level 3 gives the localized label, two spaces, then "900/"
			// followed by the "guild" threshold stored under key "3".
			bu_topLabel.text= LocLang.GetLocString("yao_zongChengZhangZhi")+"  "+PlayerUnionData.singleTon.playerUnionExp.ToString()+"/"+((PlayerUnionData.unionConfigSupply[level] as Hashtable)["guild"] as string);
		}
		
		
		//************下部分
		var lasttime=PlayerUnionData.unionConfigGuild["spl_time"] as string;
		bu_paihang.text= LocLang.GetLocString("yao_paiHang");
		
		
		bu_Style1.text= LocLang.GetLocString("yao_buildStyle_1");
		// Each option row puts the cost, colour-tagged, into {1} of its title, and puts exp into
		// {1} and dkp into {2} of its description. Keys "1", "2" and "3" are the same option
		// numbers that BuildValue and almsType receive.
		bu_label1000.text=LocLang.GetLocString("yao_build10000").Replace("{1}","[00ff00]"+((PlayerUnionData.unionConfigAlms["1"] as Hashtable)["cost"] as string)+"[-]");
		bu_label1000_Ms.text="+"+LocLang.GetLocString("yao_build10000Lable").Replace("{1}",(PlayerUnionData.unionConfigAlms["1"] as Hashtable)["exp"] as string).Replace("{2}",(PlayerUnionData.unionConfigAlms["1"] as Hashtable)["dkp"] as string);
		
		bu_Style2.text= LocLang.GetLocString("yao_buildStyle_2");
		bu_label20.text=LocLang.GetLocString("yao_build20").Replace("{1}","[00ff00]"+((PlayerUnionData.unionConfigAlms["2"] as Hashtable)["cost"] as string)+"[-]");
		bu_label20_Ms.text="+"+LocLang.GetLocString("yao_build20Lable").Replace("{1}",(PlayerUnionData.unionConfigAlms["2"] as Hashtable)["exp"] as string).Replace("{2}",(PlayerUnionData.unionConfigAlms["2"] as Hashtable)["dkp"] as string);

		
		bu_Style3.text= LocLang.GetLocString("yao_buildStyle_3");
		bu_label200.text=LocLang.GetLocString("yao_build200").Replace("{1}","[00ff00]"+ ((PlayerUnionData.unionConfigAlms["3"] as Hashtable)["cost"] as string)+"[-]");
		bu_label200_Ms.text="+"+LocLang.GetLocString("yao_build200Lable").Replace("{1}",(PlayerUnionData.unionConfigAlms["3"] as Hashtable)["exp"] as string).Replace("{2}",(PlayerUnionData.unionConfigAlms["3"] as Hashtable)["dkp"] as string);

		
		// A negative cooldown only resets all three captions; it does not change their colour or
		// colliders. Otherwise the stored alms id goes to almsButtonShow.
		if(PlayerUnionData.singleTon.playerUnionAlmsCD<0){
			for(int i=0;i<bu_picture.Length;i++){
				bu_font[i].text=LocLang.GetLocString("yao_build");
			}
		}else{

			id_value=PlayerUnionData.singleTon.playerUnionAlmsID;
			almsButtonShow(id_value);
		}
		
		
		
		
	}
	

	
	/// <summary>
	/// Reads the top three dkp_rank entries. Entry 0 is read without a length check, so at least
	/// one entry is required. With two entries, the names become "1.A\n2.B\n" and the values become
	/// "x\ny\n", because the value column always joins three lines.
	/// </summary>
	public void  BuildPaiHangLable(){
		if(!yiBulid){
			
			string aa=(((PlayerUnionData.unionInfo["dkp_rank"] as UnityScript.Lang.Array)[0] as Hashtable)["name"] as string);
			string bb=(((PlayerUnionData.unionInfo["dkp_rank"] as UnityScript.Lang.Array)[0] as Hashtable)["dkp"] as string);
			
			string cc;
			string dd;
			if((PlayerUnionData.unionInfo["dkp_rank"] as UnityScript.Lang.Array).length>1){
				cc=(((PlayerUnionData.unionInfo["dkp_rank"] as UnityScript.Lang.Array)[1] as Hashtable)["name"] as string);
				dd=(((PlayerUnionData.unionInfo["dkp_rank"] as UnityScript.Lang.Array)[1] as Hashtable)["dkp"] as string);
			}else{
				cc=string.Empty;
				dd=string.Empty;
			}
			
			
			string ee;
			string ff;
			if((PlayerUnionData.unionInfo["dkp_rank"] as UnityScript.Lang.Array).length>2){
				ee=(((PlayerUnionData.unionInfo["dkp_rank"] as UnityScript.Lang.Array)[2] as Hashtable)["name"] as string);
				ff=(((PlayerUnionData.unionInfo["dkp_rank"] as UnityScript.Lang.Array)[2] as Hashtable)["dkp"] as string);
			}else{
				ee=string.Empty;
				ff=string.Empty;
			}
		
			bu_paiHangList.text="1."+aa+"\n";
			if(!string.IsNullOrEmpty(cc)){
				bu_paiHangList.text+="2."+cc+"\n";
			}
			if(!string.IsNullOrEmpty(ee)){
				bu_paiHangList.text+="3."+ee;
			}
			
			
			bu_paiHangListValue.text=bb+"\n"+dd+"\n"+ff;
		}
	}
	
	
	/// <summary>
	/// Option 1 costs money, while options 2 and 3 cost gems. The request coroutine starts only if
	/// the deduction returns true, and any other num does nothing. int.Parse throws if the cost is
	/// not numeric.
	/// </summary>
	public void BuildValue(int num){
		if(num==1){
			var value=int.Parse((PlayerUnionData.unionConfigAlms["1"] as Hashtable)["cost"]  as string);
			if(PlayerData.singleTon.AddOrConsumeMoney(-value)){
				StartCoroutine(almsType(num));
			}
		}else if(num==2){
			
			var value=int.Parse((PlayerUnionData.unionConfigAlms["2"] as Hashtable)["cost"]  as string);
			if(PlayerData.singleTon.AddOrConsumeGem(-value)){
				StartCoroutine(almsType(num));	
			}
		}else if(num==3){
			
			var value=int.Parse((PlayerUnionData.unionConfigAlms["3"] as Hashtable)["cost"]  as string);
			if(PlayerData.singleTon.AddOrConsumeGem(-value)){
				StartCoroutine(almsType(num));	
			}
			
		}
	}
	
	
	/// <summary>
	/// Sends alms_id and waits for the reply. If the reply is not valid, nothing on screen or in
	/// PlayerUnionData changes.
	/// </summary>
	public IEnumerator almsType(int num){
		WWWForm form=new WWWForm();
		NetDataHash resultHash=new NetDataHash();
		form.AddField("alms_id",num.ToString());
		
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("guild/alms/",form,resultHash,true));
		
		
		if(resultHash.isValid){
			// The server's "next" value becomes the new alms cooldown that buildSetMes checks
			// against zero.
			PlayerUnionData.singleTon.playerUnionAlmsCD=float.Parse(resultHash.hash["next"] as string);
			
			
			var value=int.Parse((PlayerUnionData.unionConfigAlms[num.ToString()] as Hashtable)["exp"] as string );	
			var myUnionDKP=PlayerUnionData.singleTon.playerUnionExp;
			var type=int.Parse((PlayerUnionData.unionConfigSupply[level] as Hashtable)["guild"] as string);
			
			
			// The level-up is predicted from the old exp plus this option's exp, compared with the
			// current level's threshold. For example, exp 900 plus exp 150 against a threshold of
			// "1000" gives 1050 >= 1000, so LV+1 is shown with the next level's threshold.
			if(value+myUnionDKP>=type){
				
				var unionLevel=int.Parse(level);
				unionLevel++;
				
				// Round-tripping through ToString and int.Parse returns the same number, so the
				// header shows the level plus one.
				bu_topLabel_lv.text="[ffff00]"+"LV"+(int.Parse((unionLevel).ToString()).ToString())+"[-]";
				
				bu_topLabel.text=LocLang.GetLocString("yao_zongChengZhangZhi")+"  "+(resultHash.hash["gexp"] as string)+"/"+(((PlayerUnionData.unionConfigSupply[unionLevel.ToString()]) as Hashtable)["guild"] as string);
				
				
				// Cached so that later buildSetMes calls keep showing the predicted level. The
				// level field itself is not advanced.
				levelUpdataLV="[ffff00]"+"LV"+(int.Parse((unionLevel).ToString()).ToString())+"[-]";
				levelUpdataValue=LocLang.GetLocString("yao_zongChengZhangZhi")+"  "+(resultHash.hash["gexp"] as string)+"/"+(((PlayerUnionData.unionConfigSupply[unionLevel.ToString()]) as Hashtable)["guild"] as string);
				
				levelUpdata=true;
				
			}else{
				
				
				// Without a level-up, the server's gexp is shown against the current level's
				// threshold.
				bu_topLabel.text=LocLang.GetLocString("yao_zongChengZhangZhi")+"  "+(resultHash.hash["gexp"] as string)+"/"+(((PlayerUnionData.unionConfigSupply[level]) as Hashtable)["guild"] as string);
			}
			
			
			
			
			
			
			// gexp is parsed as a float and truncated, so "1050.5" is stored as 1050.
			PlayerUnionData.singleTon.playerUnionExp=(int)float.Parse(resultHash.hash["gexp"] as string);
			
			
			// a1 and a4 stay null when the rank array is empty. Concatenating them then yields
			// "1." with no name and an empty first value line.
			string a1=null;string a2;string a3;string a4=null;string a5;string a6;
			
			if((resultHash.hash["dkp_rank"] as UnityScript.Lang.Array).length>0){
				a1=((resultHash.hash["dkp_rank"] as UnityScript.Lang.Array)[0] as Hashtable)["name"] as string;
				a4=((resultHash.hash["dkp_rank"] as UnityScript.Lang.Array)[0] as Hashtable)["dkp"] as string;
			}
			
			if((resultHash.hash["dkp_rank"] as UnityScript.Lang.Array).length>1){
				
			 
				a2=((resultHash.hash["dkp_rank"] as UnityScript.Lang.Array)[1] as Hashtable)["name"] as string;
				a5=((resultHash.hash["dkp_rank"] as UnityScript.Lang.Array)[1] as Hashtable)["dkp"] as string;
			 
			}else{
				a2=string.Empty;
				a5=string.Empty;
			}
			
			if((resultHash.hash["dkp_rank"] as UnityScript.Lang.Array).length>2){
				
				a3=((resultHash.hash["dkp_rank"] as UnityScript.Lang.Array)[2] as Hashtable)["name"] as string;
				a6=((resultHash.hash["dkp_rank"] as UnityScript.Lang.Array)[2] as Hashtable)["dkp"] as string;
				
			}else{
				a3=string.Empty;
				a6=string.Empty;
			}
			
			
			bu_paiHangList.text="1."+a1+"\n";
			if(!string.IsNullOrEmpty(a2)){
				bu_paiHangList.text+="2."+a2+"\n";
			}
			if(!string.IsNullOrEmpty(a3)){
				bu_paiHangList.text+="3."+a3;
			}
			
			
			bu_paiHangListValue.text=a4+"\n"+a5+"\n"+a6;
			
			// From now on, redraws of the build tab keep this reply's rank list.
			yiBulid=true;
			
			// Stored so the next buildSetMes call greys the buttons again for this option.
			PlayerUnionData.singleTon.playerUnionAlmsID=num;
			
			almsButtonShow(num);
		}
		
	}
	
	
	/// <summary>
	/// Turns the 1-based id into an index; for example, id 2 marks index 1. Only that button gets
	/// the "yao_yijJianShe" caption, but every button gets grey text and a disabled collider.
	/// </summary>
	public void almsButtonShow(int id){
		id_value=id-1;
		for(int i=0;i<bu_picture.Length;i++){
			if(i==id_value){
				bu_font[i].text=LocLang.GetLocString("yao_yijJianShe");
				bu_font[i].color=Color.gray;
				bu_picture[i].gameObject.GetComponent<Collider>().enabled=false;
			}else{
				bu_font[i].text=LocLang.GetLocString("yao_build");
				bu_font[i].color=Color.gray;
				bu_picture[i].gameObject.GetComponent<Collider>().enabled=false;
			}
			
		}
		
	}
	
	/// <summary>
	/// Reward lines are filled only when the union level is above zero, and they use the level key
	/// set by buildSetMes.
	/// </summary>
	public void buJiSetMes(){
		
		bj_label0.text=LocLang.GetLocString("yao_dangQianGX")+"    "+PlayerUnionData.singleTon.playerUnionDkp;
		
		
		
		bj_label1.text=LocLang.GetLocString("yao_buJiTime").Replace("{1}",PlayerUnionData.unionConfigGuild["spl_time"] as string);

		if(PlayerUnionData.singleTon.playerUnionLevel>0){
			bj_label2.text="+"+((PlayerUnionData.unionConfigSupply[level] as Hashtable)["spl_badge"] as string);
			bj_label2_1.text="+"+((PlayerUnionData.unionConfigSupply[level] as Hashtable)["spl_sp"] as string);
			bj_label3.text=LocLang.GetLocString("yao_bujiLable").Replace("{1}",(PlayerUnionData.unionConfigGuild["spl_dkp"] as string));
		}
		
		
		
		// A negative supply cooldown shows the lit button; otherwise the grey button is shown.
		if(PlayerUnionData.singleTon.playerUnionSupplyCD<0){
			bj_buttonLingt.SetActive(true);
			bj_lingQuLableLinght.text=LocLang.GetLocString("yao_lingQu");
			bj_buttonHui.SetActive(false);
		}else{
			bj_buttonLingt.SetActive(false);
			bj_buttonHui.SetActive(true);
			bj_lingQuLableHui.text=LocLang.GetLocString("yao_lingQu");
		}
		
	}
	
	
	/// <summary>
	/// The spl_dkp cost is deducted locally first, and the request is sent only if that deduction
	/// succeeds. On a valid reply, "supply" becomes the new cooldown, the grey button replaces the
	/// lit one, and the dkp label gains a "/total" part.
	/// </summary>
	public IEnumerator BuJiButtonClick(){
		var aa=int.Parse(PlayerUnionData.unionConfigGuild["spl_dkp"] as string);
		if(PlayerData.singleTon.AddOrConsumeDkp(-(aa)) ){
			WWWForm form=new WWWForm();
			NetDataHash resultHash=new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("guild/supply/",form,resultHash,true));
			
			if(resultHash.isValid){
				PlayerUnionData.singleTon.playerUnionSupplyCD=float.Parse(resultHash.hash["supply"] as string);

				bj_buttonLingt.SetActive(false);
				bj_buttonHui.SetActive(true);
				bj_lingQuLableHui.text=LocLang.GetLocString("yao_lingQu");
				bj_label0.text=LocLang.GetLocString("yao_dangQianGX")+"    "+PlayerUnionData.singleTon.playerUnionDkp+"/"+PlayerUnionData.singleTon.playerUnionTotalDkp;
			}
		}
	}
}
