/*
 * Shows one purchased item from BlackMarketManager as a flying card that either shows its icon at
 * once or first shows a closed box the player must open. Inti runs the fly-in; for a box card,
 * OnClick or AutoOpenCreat then plays the opening, and OnClick hands the card to
 * NewFullScreenInfoDisplayer, which calls FullScreenInfoReturn when it closes. Each reveal path
 * lowers BlackMarketManager.youCanContinue by one, clamped at zero. ContinueEmit is restarted on
 * every OnEnable and, while continueEmit is set, emits one particle per flash point every 0.1 s.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreatDisplayer : MonoBehaviour
{
	public EquipInstance myEquip;
	public string flyinAnimName;
	public string stopAnimName;
	public GameObject iconGroup;
	
	public GameObject didogroup;
	public Renderer didorender;
	
	public Texture[] didoTextures;
	public bool didoAnimPlayed;
	
	public UITexture icon;
	public UITexture iconBG;
	public UILabel nameLabel;
	
	public bool continueEmit;
	public GameObject[] flash;
	
	public bool autoPopup;
	
	public float effectSize=0.08f;
	
	public virtual void  Awake (){
		icon.material=new Material(Shader.Find("Unlit/Transparent"));
		iconBG.material=new Material(Shader.Find("Unlit/Transparent"));
	}
	
	public virtual void  OnEnable (){
		StartCoroutine(ContinueEmit());
	}
	
	public virtual IEnumerator  Inti ( EquipInstance equip ,   float wait  ){
		if(!BlackMarketManager.singleTon.purchaseNeedManualOpen){
			didoAnimPlayed=true;
			iconGroup.SetActive(true);
			didogroup.SetActive(false);
		}else{
			didoAnimPlayed=false;
			iconGroup.SetActive(false);
			didogroup.SetActive(true);
			didorender.material.mainTexture=didoTextures[Random.Range(0,didoTextures.Length-1)];
			 ((Animator)didogroup.GetComponent(typeof(Animator))).SetBool("playOnce",false);
			 ((Animator)didogroup.GetComponent(typeof(Animator))).SetBool("playOver",true);
		}
		
		// Starts the fly-in clip at speed 0 with the stop clip queued behind it, so the card holds
		// its first pose for wait seconds before the clip plays.
		GetComponent<Animation>().Play(flyinAnimName);
		 GetComponent<Animation>().PlayQueued(stopAnimName);
		 GetComponent<Animation>()[flyinAnimName].speed=0;
		continueEmit=true;
		yield return new WaitForSeconds ( wait ) ;
		 GetComponent<Animation>()[flyinAnimName].speed=1;
		
		// Without a valid equip the coroutine ends here: continueEmit stays true, no icon or name
		// is set and youCanContinue is not lowered.
		if(equip!=null&&equip.isValid){
			myEquip=equip;
			iconBG.material.mainTexture=equip.GetIconBg();
			icon.material.mainTexture=equip.GetIcon();
			nameLabel.text=GlobalFormulaForEquipSystem.ColorToHexForNgui(myEquip.myColor)+ myEquip.RefleshName()+ "[-]" ;
		
		}else{
			yield break;
		}
		
		// Waits the full fly-in clip length, then bursts 8 particles at each flash point and ends
		// the trickle from ContinueEmit.
		yield return new WaitForSeconds ( GetComponent<Animation>()[flyinAnimName].length ) ;
		
		for(int  i =(0); i < flash.Length; i++) {
			BlackMarketManager.singleTon.CallEmiterEmit(flash[i].transform.position,8);
		}
		continueEmit=false;
		
		yield return new WaitForSeconds ( 0.5f ) ;
		
		// Only the instant-reveal path counts the card here; box cards are counted later by
		// FullScreenInfoReturn or AutoOpenCreat.
		if(!BlackMarketManager.singleTon.purchaseNeedManualOpen){
			BlackMarketManager.singleTon.youCanContinue=Mathf.Max(0, BlackMarketManager.singleTon.youCanContinue-1); 
		}
			if(autoPopup){
			PopupManager.SetCallBack(null,"");
			PopupManager.CallEquipDisplayer(myEquip,"OK");
			}
		
	}
	
	/// <summary>
	/// Does nothing until Inti has set myEquip. On a box card the first click plays the open
	/// animation, effect and sound, then opens the full-screen view; later clicks show the
	/// equipment popup.
	/// </summary>
	public virtual IEnumerator  OnClick (){
		if(myEquip!=null){
			if(didoAnimPlayed){
				PopupManager.SetCallBack(null,"");
				PopupManager.CallEquipDisplayer(myEquip,"OK");
			}else{
				didoAnimPlayed=true;
				// This UICamera flag is set back to false by NewFullScreenInfoDisplayer.Open after
				// its 0.6 s intro.
				UICamera.noFuckingControl=true;
				 ((Animator)didogroup.GetComponent(typeof(Animator))).SetBool("playOnce",true);
				 ((Animator)didogroup.GetComponent(typeof(Animator))).SetBool("playOver",false);
				yield return new WaitForSeconds ( 0.25f ) ;
				BoxOpenEffect.singleTon.Emit(didogroup.transform.position+new Vector3(0,0,-0.05f),effectSize);
				AudioManager.PlaySound(11);
				yield return new WaitForSeconds ( 0.25f ) ;
				StartCoroutine(NewFullScreenInfoDisplayer.singleTon.Open(this));
			}
		}
		
	}
	
	/// <summary>
	/// Called from NewFullScreenInfoDisplayer.Close: counts the card as revealed and swaps the box
	/// for the icon.
	/// </summary>
	public virtual void  FullScreenInfoReturn (){
		BlackMarketManager.singleTon.youCanContinue=Mathf.Max(0, BlackMarketManager.singleTon.youCanContinue-1); 
		iconGroup.SetActive(true);
		didogroup.SetActive(false);
	}
	
	/// <summary>
	/// Same opening sequence as OnClick but without the full-screen view; it counts the card, swaps
	/// to the icon and clears the UICamera flag itself, and skips cards already opened.
	/// </summary>
	public virtual IEnumerator  AutoOpenCreat (){
		if(!didoAnimPlayed){
			didoAnimPlayed=true;
			UICamera.noFuckingControl=true;
			 ((Animator)didogroup.GetComponent(typeof(Animator))).SetBool("playOnce",true);
			 ((Animator)didogroup.GetComponent(typeof(Animator))).SetBool("playOver",false);
			yield return new WaitForSeconds ( 0.25f ) ;
			BoxOpenEffect.singleTon.Emit(didogroup.transform.position+new Vector3(0,0,-0.05f),effectSize);
			AudioManager.PlaySound(11);
			yield return new WaitForSeconds ( 0.25f ) ;
			BlackMarketManager.singleTon.youCanContinue=Mathf.Max(0, BlackMarketManager.singleTon.youCanContinue-1); 
			iconGroup.SetActive(true);
			didogroup.SetActive(false);
			UICamera.noFuckingControl=false;
		}
	}
	
	public virtual IEnumerator  ContinueEmit (){
		for(; ; ) {
			yield return new WaitForSeconds ( 0.1f ) ;
			if(continueEmit){
				for(int  i =(0); i < flash.Length; i++) {
					BlackMarketManager.singleTon.CallEmiterEmit(flash[i].transform.position,1);
				}
			}
		}
	}
	
	public virtual void  Main (){
	}
	
	[System.NonSerialized]
	public static	int i;
}
