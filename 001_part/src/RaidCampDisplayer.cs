/*
 * Shows one raid campaign as a clickable list entry. Inti fills the name and info labels and
 * renames the GameObject. Update rebuilds the status and countdown text every frame from the
 * campaign's open and close times. OnClick relies on the canPlay flag that Update sets, either
 * showing a popup or passing the campaign to RaidManager.singleTon.
 */
using UnityEngine;

[System.Serializable]
public class RaidCampDisplayer : MonoBehaviour {
	public Transform myTF;
	public RaidCampainData myCamp;
	/// <summary>
	/// Each string holds an English and a Chinese variant separated by {l}.
	/// </summary>
	static public string CSStat="Stat{l}状态";
	static public string CSopening="Opening{l}开启中";
	static public string CSlocked="[808080]Locked{l}[808080]关闭中";
	static public string CSended="Ended{l}已结束";
	static public string CSopenCountDown="[808080]After{l}[808080]开启时间";
	static public string CScloseCountDown="After{l}剩余时间";
	static public string CSlockedPopup="This event is not open yet.{l}此活动未开启。";
	static public string CSNoTimeLimit="Unlimited{l}无限制";

	public UILabel nameLabel;
	public UILabel timeLabel;
	public UILabel statLabel;
	public UILabel infoLabel;
	public UISprite bg;
	
	public bool canPlay;
	
	public TurtPosReporter myReporter;
	
	public virtual void  Inti ( RaidCampainData camp   ){
		myCamp=camp;
		nameLabel.text=camp.GetCampName();
		// Turns literal backslash-n sequences in the data into real line breaks.
		infoLabel.text=camp.GetInfo().Replace("\\n","\n");
		
			// The name is set only here, so it never changes as time passes: prefix 0 if the
			// campaign is playable at init, 1 otherwise, then the key, e.g. "0" plus key A gives
			// "0A".
			if(myCamp.alwaysCanPlay==true || (myCamp.openTime<0 && myCamp.closeTime>0) ){
				this.gameObject.name="0";
			}else{
				this.gameObject.name="1";
			}
		
		this.gameObject.name+=myCamp.myKey;
	}
	
	public virtual void  Update (){
		if(myCamp.alwaysCanPlay==true){
			statLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CSopening);
			timeLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CScloseCountDown)+" "+GlobalFormulaForEquipSystem.GetACutFormString(CSNoTimeLimit);
			canPlay=true;
		}else if(myCamp.openTime>0 && myCamp.closeTime>0 ){
			statLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CSlocked);
			timeLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CSopenCountDown)+" "+GlobalFormulaForEquipSystem.floatToTime((float)myCamp.openTime);
			canPlay=false;
		}else if(myCamp.openTime<0 && myCamp.closeTime>0 ){
			statLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CSopening);
			timeLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CScloseCountDown)+" "+GlobalFormulaForEquipSystem.floatToTime((float)myCamp.closeTime);
			canPlay=true;
		}else{
			statLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CSlocked);
			timeLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(CScloseCountDown)+" "+GlobalFormulaForEquipSystem.floatToTime(0f);
			canPlay=false;
		}
	}
	
	public virtual void  OnClick (){
		// canPlay is written only in Update, so before the first frame it keeps its serialized
		// value.
		if(canPlay==false){
			PopupManager.SetCallBack( null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, GlobalFormulaForEquipSystem.GetACutFormString(CSlockedPopup), "OK");
		}else{
			RaidManager.singleTon.SelectCamp(myCamp);
		}
	}
	
	public virtual void  Main (){}
}
