using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using UnityScript.Lang;

[System.Serializable]
public class BossFightManager:MonoBehaviour{

	public static string bossTime;
	
	public double startIn=0;
	public double endIn=0;
	
	public double nextSynz=0;
	
	public int bossLevel=0;
	
	public string[] topPlayerData;
	public string[] topPlayerScore;
	
	public bool firstGetData=true;
		
	//************* for activeGroup if self rank >=1****************//
	public GameObject activeGroup;
	//my own rank
	public double repairTime=0;
	
	public static int repairCost=0;
	public static int enhanceRepairCost=0;
	public static float enhanceAmount=0;
	
	public int myRank=0;
	public int myScore=0;
	public static float myBuff=0;
	public float bossHp=1;
	public float bossHpMax=1;
	//**************************************************************//
	
	//************* for activeGroup if selfRank==0****************//
	public GameObject repairGroup;
	public GameObject battleGroup;
	//************************************************************//
	
	//************* for nonActiveGroup if not start ****************//
	public GameObject nonActiveGroup;
	public string killer;
	
	public UILabel bossNameLabel;//set boss level to the label
	public UILabel rankInfo1;//set top 3 players NAME and self NAME
	public UILabel rankInfo2;//set top 3 players SCORE and self SCORE
	public UILabel attackBonus;//set attack bonus to label
	public UISprite bossLifeBar;//update boss life bar
	public SpriteColorFlash bossLifeBarFlasher;//enable if bosslife is less then 10%
	public UILabel battleTimeOut;
	
	//need only when repair
	public UILabel repairCountDownLabel;
	public UILabel repairInfoLabel;
	public UILabel enhanceRepairInfoLabel;
	//***********************************************************//
	
	//************* for nonActiveGroup if not start ****************//
	public UILabel nonActiveTitle;
	public UILabel nonActiveContent;
	//↑now->start : Boss Battle will be start at hh:dd:ss
	//↑start->end :Boss Battle is on going, Please go and kill the bosss
	//↑after : Boss Battle is closed, TOP 3 and who kill last
	public UILabel nonActiveCountDownLabel1;
	public UILabel nonActiveCountDownLabel2;//to add space on label 1
	//*************************************************************//
	
	public bool gotoGame=false;
	void Start () {
		StartCoroutine(Synz());
	}
	
	void Update(){
		startIn-=Time.deltaTime;
		endIn-=Time.deltaTime;
		repairTime-=Time.deltaTime;
		nextSynz-=Time.deltaTime;
	
		// Both timers run down every frame from the last synced value, so the labels tick between
		// polls.
		if(startIn<=0 && endIn>0){
			// Repair and battle panels are mutually exclusive: while repairTime is positive the
			// player must wait or pay to repair.
			repairGroup.SetActive(repairTime>0);
			battleGroup.SetActive(repairTime<=0);
			
			attackBonus.text=LocLang.GetLocString("BossBattle_AttackBonus").Replace("{amount}", ((myBuff*100))+"%");
			battleTimeOut.text=LocLang.GetLocString("BossBattle_TimeOut").Replace("{time}", GlobalFormulaForEquipSystem.floatToTime((float)endIn));
			
			repairCountDownLabel.text=GlobalFormulaForEquipSystem.floatToTime((float)repairTime);
			repairInfoLabel.text=LocLang.GetLocString("BossBattle_RepairInfo").Replace("{num}", repairCost+"");
			enhanceRepairInfoLabel.text=LocLang.GetLocString("BossBattle_EnhanceRepairInfo").Replace("{num}", enhanceRepairCost+"").Replace("{amount}", ""+(enhanceAmount*100).ToString("f0")+"%");
		}
		else{
			// A negative startIn here means the battle is over, so only the single label is shown,
			// moved lower to -252; before the start the second label holds the countdown and the
			// first sits at -236.
			if(startIn<0){
				int targetValue=-252;
				Vector3 localPos=nonActiveCountDownLabel1.transform.localPosition;
				localPos.y=targetValue;
				nonActiveCountDownLabel1.transform.localPosition=localPos;
				nonActiveCountDownLabel2.gameObject.SetActive(false);
			}
			else{
				int targetValue=-236;
				Vector3 localPos=nonActiveCountDownLabel1.transform.localPosition;
				localPos.y=targetValue;
				nonActiveCountDownLabel1.transform.localPosition=localPos;
				nonActiveCountDownLabel2.gameObject.SetActive(true);
				nonActiveCountDownLabel2.text=LocLang.GetLocString("BossBattle_NotStartButtonInfo2")+"\n"+
				GlobalFormulaForEquipSystem.floatToTime((float)startIn);
			}
		}
	}
	
	[System.NonSerialized]
	private float foo=0;
	[System.NonSerialized]
	private string tempStr;
	[System.NonSerialized]
	private string[] tempStrs;
	private int i;
	private Array tempAry;
	[System.NonSerialized]
	private Hashtable tempHash;
	//for both active and non active 
	public IEnumerator Synz(){
		while(!gotoGame){
			if(nextSynz>0){
				yield return null;
				continue;
			}
			WWWForm form=new WWWForm();
			NetDataHash resultHash=new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("activity/boss/status/", form, resultHash, firstGetData));
			//successful
			if(resultHash.isValid){
				firstGetData=false;
				//start in xd:xm:xs end in ym:yd:ys
				foo=float.Parse((resultHash.hash["remain"] as Array)[0] as string);
				// A fresh server value replaces the local countdown only on the first sync (still
				// 0) or when the two differ by more than about 3 seconds, so small network drift
				// never makes the shown timer jump back and forth.
				if(startIn==0 || Mathf.Abs(Mathf.Floor((float)(startIn-foo)))>3)//prevent from synz cause count down skipping
					startIn=foo;
				foo=float.Parse((resultHash.hash["remain"] as Array)[1] as string);
				if(endIn==0 || Mathf.Abs(Mathf.Floor((float)(endIn-foo)))>3)//prevent from synz cause count down skipping
					endIn=foo;
				
				if(endIn>0){
					if(startIn>0)//before start
						nextSynz=startIn;
					else//on going
						nextSynz=Mathf.Min((float)endIn, Random.Range(3.0f, 5.0f));//update every 3 to 5 sec while the boss should be still alive
				}
				else//after end
					nextSynz=60;//if activity is closed, update after 1 min
				
				bossLevel=int.Parse(resultHash.hash["boss_lv"] as string);
				
				if(resultHash.hash.Contains("rank")){
					tempHash=resultHash.hash["rank"] as Hashtable;
					if(tempHash.Contains("1")){
						// The top three arrays are only rebuilt when the server sends at least a
						// first place, so an empty ranking keeps the previous names.
						topPlayerData=new string[3];
						topPlayerScore=new string[3];
						topPlayerData[0]=(tempHash["1"] as Hashtable)["nickname"] as string;
						topPlayerScore[0]=(tempHash["1"] as Hashtable)["score"] as string;
						if(tempHash.Contains("2")){
							topPlayerData[1]=(tempHash["2"] as Hashtable)["nickname"] as string;
							topPlayerScore[1]=(tempHash["2"] as Hashtable)["score"] as string;
						}
						if(tempHash.Contains("3")){
							topPlayerData[2]=(tempHash["3"] as Hashtable)["nickname"] as string;
							topPlayerScore[2]=(tempHash["3"] as Hashtable)["score"] as string;
						}
					}
				}
				
				if(startIn<=0 && endIn>0){
					//in activity
					activeGroup.SetActive(true);
					nonActiveGroup.SetActive(false);
					//own rank
					if(resultHash.hash.Contains("own")){
						tempAry=resultHash.hash["own"] as Array;
						if(tempAry!=null && tempAry.length>=2){
							// Rank and score come as strings that may hold decimals, so they are
							// parsed as float and truncated.
							myRank=(int)float.Parse((tempAry[0] as string));
							myScore=(int)float.Parse((tempAry[1] as string));
						}
						else{
							// An "own" entry with fewer than two values resets rank and score to
							// 0, which hides the own line; if "own" is absent the last values
							// stay.
							myRank=0;
							myScore=0;
						}
					}
					//buff
					if(resultHash.hash.Contains("buff"))
						myBuff=float.Parse(resultHash.hash["buff"] as string);
					else
						myBuff=0;
					//repair status
					if(resultHash.hash.Contains("rp_stat")){
						repairTime=float.Parse((resultHash.hash["rp_stat"] as Array)[0] as string);
						enhanceRepairCost=int.Parse((resultHash.hash["rp_stat"] as Array)[1] as string);
					}
					//boss hp
					if(resultHash.hash.Contains("boss_hp")){
						tempAry=resultHash.hash["boss_hp"] as Array;
						if(tempAry!=null && tempAry.length>=2){
							bossHp=float.Parse((tempAry[0] as string));
							bossHpMax=float.Parse((tempAry[1] as string));
						}
						else{
							// Without usable hp data the boss counts as full health, 1 of 1.
							bossHp=1;
							bossHpMax=1;
						}
					}
					else{
						bossHp=1;
						bossHpMax=1;
					}

					bool needDisplayPlayer=true;
					
					// The own line is added only when the player is ranked and not already among
					// the shown top three, to avoid listing the same name twice.
					if(topPlayerData.Length>0 && !string.IsNullOrEmpty(topPlayerData[0])){
						rankInfo1.text="1."+topPlayerData[0]+"\n";
						rankInfo2.text=topPlayerScore[0]+"\n";
						if(topPlayerData[0]==PlayerData.singleTon.playerName)needDisplayPlayer=false;
					}
					if(topPlayerData.Length>1 && !string.IsNullOrEmpty(topPlayerData[1])){
						rankInfo1.text+="2."+topPlayerData[1]+"\n";
						rankInfo2.text+=topPlayerScore[1]+"\n";
						if(topPlayerData[1]==PlayerData.singleTon.playerName)needDisplayPlayer=false;
					}
					if(topPlayerData.Length>2 && !string.IsNullOrEmpty(topPlayerData[2])){
						rankInfo1.text+="3."+topPlayerData[2]+"\n";
						rankInfo2.text+=topPlayerScore[2]+"\n";
						if(topPlayerData[2]==PlayerData.singleTon.playerName)needDisplayPlayer=false;
					}
					if(needDisplayPlayer && myRank>0){
						rankInfo1.text+=myRank+"."+PlayerData.singleTon.playerName;
						rankInfo2.text+=""+myScore;
					}
					
					// The bar never drops below a tenth of full, so at or under 10% it stays
					// visible and the flasher is turned on instead; the flasher is never turned
					// off here.
					bossLifeBar.fillAmount=(Mathf.Max(0.1f, bossHp/bossHpMax));
					
					if(bossLifeBar.fillAmount<=0.1f)
						bossLifeBarFlasher.enabled=true;
				}
				else{//before start or after end
					//not in activity
					activeGroup.SetActive(false);
					nonActiveGroup.SetActive(true);
					
					//decide whether to display killer or not
					if(resultHash.hash.Contains("killer")){
						// The killer's name is the second element of the "killer" array; with one
						// element or none, no last-hit line is shown.
						killer=(resultHash.hash["killer"] as Array).length>1?(resultHash.hash["killer"] as Array)[1] as string:string.Empty;
					}
					else
						killer=string.Empty;
					
					//this points to start time
					tempStrs=Regex.Split(bossTime, "-", RegexOptions.IgnoreCase);
					nonActiveCountDownLabel1.text=
					LocLang.GetLocString("BossBattle_NotStartButtonInfo1").Replace("{time}", tempStrs[0]+":"+tempStrs[1]);
				}
			}
			//otherwise skip and keep updating labels
			//label updates
			bossNameLabel.text=LocLang.GetLocString("BossBattle_BossName").Replace("{lv}", bossLevel+"");
			nonActiveContent.text=LocLang.GetLocString("BossBattle_NotStartInfo2");
			
			
			// Top three names are filled into {name0} to {name2} only once the arrays exist; after
			// a failed first request they are still null.
			if(topPlayerData!=null && topPlayerData.Length>=3){
				//display top 3 data
				nonActiveContent.text+="\n"+LocLang.GetLocString("BossBattle_NotStartInfo3");
				for(i=0;i<3;i++)
					nonActiveContent.text=nonActiveContent.text.Replace("{name"+i+"}", topPlayerData[i]);
			}
			
			if(!string.IsNullOrEmpty(killer)){
				//display last kill
				nonActiveContent.text+="\n"+LocLang.GetLocString("BossBattle_NotStartInfo4").Replace("{name}", killer);
			}
			
		}
	}
	
	/// <summary>
	/// Type 0 is the quick repair at repairCost, any other type the super repair at
	/// enhanceRepairCost; gems are taken before the request, and if they are short nothing is sent.
	/// </summary>
	public IEnumerator Repair(int type){
		WWWForm form=new WWWForm();
		NetDataHash resultHash=new NetDataHash();
		Debug.Log("aaa");
		if(type==0){
			if(PlayerData.singleTon.AddOrConsumeGem(-repairCost))
				form.AddField("r_type", "quick");
			else
				yield break;
		}
		else{
			if(PlayerData.singleTon.AddOrConsumeGem(-enhanceRepairCost))
				form.AddField("r_type", "super");
			else
				yield break;
		}
			
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("activity/boss/repair/", form, resultHash, true));
		if(resultHash.isValid){
			// A valid reply clears the wait at once and takes the new buff from the server.
			repairTime=0;
			myBuff=float.Parse(resultHash.hash["buff"] as string);
		}
	}
	
	/// <summary>
	/// Local checks turn the player away first; then the server is asked again for the boss hp,
	/// since the polled value may be a few seconds old.
	/// </summary>
	public IEnumerator GoToGame(){
		//straight away for the following situation
		if(endIn<=0){
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("RC_BossActvClosed"),"OK");//"Boss is alive event has been ended."
			yield break;//active has ended
		}
		if(bossHp<=0){
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_BossDead"),"OK");//"Boss is dead."
			yield break;//boss is dead
		}
		
		//double check on hp
		WWWForm form=new WWWForm();
		NetDataHash resultHash=new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("activity/boss/preprocess/", form, resultHash, true));
		//successful
		if(resultHash.isValid){
			foo=float.Parse((resultHash.hash["boss"] as Hashtable)["hp"] as string);
			if(foo<=0){
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ServerEvent_BossDead"),"OK");//"Boss is dead."
				yield break;//boss is dead
			}
			//land type 1, lvl 1, enemies lvl 1, all bonus * 1, enemy color gray, 1 phase, boss hash, energy cost 0, 99 battle, enemy color gray
			LevelData ld=new LevelData();
			ld.levelLandType = 1;
			ld.levelLandLength = 1;
			ld.enemyUnitLevel = 1;
			ld.enemyBuildSpeedBonus = 1;
			ld.enemyAttackBonus = 1;
			ld.enemyRangeBonus = 1;
			ld.enemyHpBonus = 1;
			ld.enemySpeedBonus = 1;
			ld.enemyColor = Color.gray;
			ld.thisLevelTotalPhase =1;
			Hashtable newHash=new Hashtable();
			// The boss data from the preprocess reply becomes the only enemy unit, under key "c",
			// of a one-phase level that costs no energy.
			newHash["c"]=resultHash.hash["boss"] as Hashtable;
			ld.enemyUnitHash = new Hashtable[]{
				newHash
			};
			ld.levelEnergyCost = 0;
			ld.theLevelBattleCountsRemain = 99;
			GlobalOption.selectedLevel=ld;
			GlobalOption.selectedLevelDiffcult=0;
			GlobalOption.gameMode=13055;
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
		}
	}
}
