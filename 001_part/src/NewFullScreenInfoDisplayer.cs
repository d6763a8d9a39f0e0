/*
 * Full-screen view of one item revealed by a CreatDisplayer. Open spawns the item's model for the
 * player's faction at the card's position, moves it to realEquipStandardPos while growing it
 * threefold over 0.6 s, and plays the tweeners forward. Close reverses the move and scale over 0.3
 * s, destroys the model and calls FullScreenInfoReturn on the source card. Awake stores the
 * instance in singleTon, through which CreatDisplayer reaches it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NewFullScreenInfoDisplayer : MonoBehaviour
{
	[System.NonSerialized]
	public static NewFullScreenInfoDisplayer singleTon;
	public Transform realEquipPos;
	public Transform realEquipStandardPos;
	public GameObject container;
	public GameObject eqpModel;
	public CreatDisplayer displayFrom;
	
	public UITweener bgTweener;
	public UITweener infoTweener;
	public UITweener titleTweener;
	public UITweener nameTweener;
	
	public UILabel infoText;
	public UILabel titleText;
	public UILabel nameText;
	
	public virtual void  Awake (){
		singleTon=this;
	}
	
	public virtual IEnumerator  Open ( CreatDisplayer from  ){
		displayFrom=from;
		EquipInstance eqp=from.myEquip;
		eqpModel=(GameObject)Instantiate(eqp.GetModel(GlobalOption.playerFaction));
		eqpModel.transform.parent=realEquipPos;
		eqpModel.transform.localEulerAngles=Vector3.zero;
		eqpModel.transform.localScale=Vector3.one;
		eqpModel.transform.localPosition=Vector3.zero;
		
		container.SetActive(true);
		
		// Chassic and Turret models are scaled by their own myIconSizeRate and set up for display;
		// other types keep unit scale.
		if(eqp.myBaseType.key==("Chassic")){
			Chassic tempChassic =( Chassic)eqpModel.GetComponent(typeof(Chassic));
			eqpModel.transform.localScale*=(tempChassic.myIconSizeRate);
			tempChassic.IntiForDisplay(true,null);
		}else if(eqp.myBaseType.key==("Turret")){
			Turret tempTurret =( Turret)eqpModel.GetComponent(typeof(Turret));
			eqpModel.transform.localScale*=(tempTurret.myIconSizeRate);
			tempTurret.IntiForDisplay(true,null,null);
		}
		// Keeps the model's z but takes the card's x and y so it appears to rise from the card.
		eqpModel.transform.position=new Vector3(from.transform.position.x,from.transform.position.y,eqpModel.transform.position.z);
		iTween.MoveTo(eqpModel,iTween.Hash("position",realEquipStandardPos.position,"time",0.6f ));
		// Dividing by 3 then ScaleBy 3 animates from one third to full size; with myIconSizeRate
		// 1.5 the scale goes from 0.5 to 1.5.
		eqpModel.transform.localScale/=3;
		iTween.ScaleBy(eqpModel,iTween.Hash("amount",new Vector3(3,3,3),"time",0.6f ));
		
		infoText.text=eqp.CountProp(eqp.myLevel);
		
		titleText.text=LocLang.GetLocString("BlackMarket_CongYouGot");
		
		nameText.text=GlobalFormulaForEquipSystem.ColorToHexForNgui(eqp.myColor)+ eqp.RefleshName()+ "[-]" ;
		
		bgTweener.Play(true);
		infoTweener.Play(true);
		titleTweener.Play(true);
		nameTweener.Play(true);
		
		yield return new WaitForSeconds ( 0.6f ) ;
		// The UICamera flag set by CreatDisplayer.OnClick is cleared once the intro finishes.
		UICamera.noFuckingControl=false;
	}
	
	public virtual IEnumerator  Close (){
		UICamera.noFuckingControl=true;
		
		iTween.MoveTo(eqpModel,iTween.Hash("position",displayFrom.transform.position,"time",0.3f,"easetype","linear" ));
		// Shrinks by the same factor Open grew it, back to one third, while moving to the card.
		iTween.ScaleBy(eqpModel,iTween.Hash("amount",new Vector3(1/3.0f,1/3.0f,1/3.0f),"time",0.3f ));
		bgTweener.Play(false);
		infoTweener.Play(false);
		titleTweener.Play(false);
		nameTweener.Play(false);
		
		yield return new WaitForSeconds ( 0.3f ) ;
		UICamera.noFuckingControl=false;
		
		if(eqpModel)
		Destroy(eqpModel);
		
		if(displayFrom)
		displayFrom.FullScreenInfoReturn();
		
		container.SetActive(false);
		
	}
	
	public virtual void  Main (){
	}
}
