/*
 * Shows one day of a login gift: Inti loads the icon and labels, and then OnEnable decides whether
 * that day's animation plays, stays still or is hidden.
 */
using UnityEngine;

[System.Serializable]
public class DailyGiftDisplayer : MonoBehaviour
{
	[System.NonSerialized]public static string CSAward = "Content{l}奖励"; 
	[System.NonSerialized]public static string CSGem = "Gems{l}金条"; 
	[System.NonSerialized]public static string CSMoney = "War Bucks{l}金钱"; 
	[System.NonSerialized]public static string CSExp = "Exp{l}经验"; 
	[System.NonSerialized]public static string CSFuel = "Fuel{l}油料"; 
	[System.NonSerialized]public static string CSTotal = "{num} days{l}累计登录{num}日"; 

	public Transform myTF;
	
	public DailyGift myMission;
	public GenricIcon myIcon;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public GameObject sellingCheck;
	
	public Animation animator;
	
	public UISprite meow;
	
	public int awaysPlayAnimation;
	
	[System.NonSerialized]public static string[] strs; 
	
	public void Inti(DailyGift gift)
	{
		myMission = gift;
		myIcon.IntiFromWebFormat(myMission.giftType,myMission.giftContent,false);	
		if(infoLabel1)
			infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSTotal).Replace("{num}",""+gift.myIndex);
		infoLabel2.text = myIcon.longInfo;
		
		// Activating last lets OnEnable, when it fires here, see the myMission just assigned.
		gameObject.SetActive(true);
		
	}
	
	public void  Reflesh() {
		
		infoLabel2.text = myIcon.longInfo;
	}
		
	public void OnEnable()
	{
		
		// Mode 1 always replays and mode 2 always hides. Any other value compares giftTotalDays
		// with this day: earlier days stay shown, later days are hidden, and the current day
		// replays. Only this last path refreshes the label.
		if(awaysPlayAnimation==1)
		{
			animator.gameObject.SetActive(true);
			animator.Stop();
			animator.Play();
		}else if(awaysPlayAnimation==2) animator.gameObject.SetActive(false);
		else
		{
		if(StaticUIManager.singleTon.giftTotalDays > myMission.myIndex)
			animator.gameObject.SetActive(true);
		else if(StaticUIManager.singleTon.giftTotalDays < myMission.myIndex)
			animator.gameObject.SetActive(false);
		else{
			animator.gameObject.SetActive(true);
			animator.Stop();
			animator.Play();
		}
		Reflesh();
		}
	}
	
}
