/*
 * Drives the support skill screen, reading all its state from SupportManager.singleTon: slot
 * icons, cooldown masks and labels, the active and passive tabs, and the slot unlock popup. Awake
 * registers this instance, draws the slots with Reflesh and opens the tab named by
 * NGUITapAndGoToAnotherScene.sceneKeyCode. Each click handler changes SupportManager and then
 * calls Reflesh so the view matches. Update only redraws cooldowns. Unlocking takes two calls: the
 * slot index waits in tempIndex until the popup answer reaches PlayerForceUnlockConfirm.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SupportUIManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so it holds the instance that woke last. UpgradeSkill reaches this screen
	/// through it.
	/// </summary>
	public static SupportUIManager singleTon;
	
	public UISprite[] equipingSkillSprite;
	public TextMesh skill1TextMesh;
	public GameObject[] unequipEquipingSkillButton;
	public DisplayingSkill[] displayingSkillSpt;
	public UIFilledSprite[] playerSkillMask;
	public UILabel[] skillCdLabel;
	public UITexture[] skillCdTip;
	
	public GameObject activeSkillGroup;
	public GameObject passiveSkillGroup;
	public UISprite activeSkillSprite;
	public UISprite passiveSkillSprite;
	public UILabel activeSkillLabel;
	public UILabel passiveSkillLabel;
	
	/// <summary>
	/// These strings are passed to GetACutFormString with the "{l}" separator and
	/// GlobalOption.langIndex to get the text shown. In CSUnlock, EquipingSlotButtonClick replaces
	/// "{num}" with the slot's unlock cost.
	/// </summary>
	public static string CSUnlock 	= "Do you want to unlock this slot with {num} gems?{l}你想花费{num}金条解锁这个技能槽吗?";
	public static string CSYes 		= "Yes{l}是";
	public static string CSNo 		= "No{l}否";
	
	public static string CSPower 	= "Power: {l}技能威力: ";
	public static string CSLevel 	= "Level: {l}等级: ";
	public static string CSCost 	= "Upg. cost: {l}升级花费: ";
	public static string CSGem 		= "Gems{l}金条";
	public static string CSMoney 	= "War Bucks{l}金钱";
	public static string CSSkill1Unlock = "Unlock at lv15{l}15级解锁";
	
	public static string CSReady	= "{l}";
	public static string CSUpgardeCd = "Research cooling down.{l}指挥官，我们的技术人员暂时无暇研究其他科技了。";
	
	
	public void Awake(){
		singleTon = this;
		Reflesh();
		
		if( NGUITapAndGoToAnotherScene.sceneKeyCode == "Skill_Active" ){
			StartCoroutine( ToActive() );
		}else if ( NGUITapAndGoToAnotherScene.sceneKeyCode == "Skill_Passive" ){
			StartCoroutine( ToPassive() );
		}
		
		
	}
	
	/// <summary>
	/// Scratch fields reused across calls. tempIndex carries the slot from EquipingSlotButtonClick
	/// to PlayerForceUnlockConfirm, and i is the loop counter in both Update and Reflesh.
	/// </summary>
	private int tempIndex;
	private int i;
	private string tempStr;
	private Vector3 tempVector3;
	/// <summary>
	/// For each skill mask, GetSkillCD's z sets the fill amount and its y, in seconds, sets the
	/// countdown text. A skill at level 0 shows no text and no tip.
	/// </summary>
	public void Update(){
		for( i = 0 ; i < playerSkillMask.Length ; i++ ){
			tempVector3 = SupportManager.singleTon.GetSkillCD( i );
			playerSkillMask[i].fillAmount = tempVector3.z;
			if( SupportManager.singleTon.supportLevel[i] == 0 ){
				skillCdLabel[i].text = string.Empty;
				skillCdTip[i].enabled = false;
			}else{
				skillCdLabel[i].text = SecondToString( tempVector3.y );
				// The tip shows only while countdown text is shown, and SecondToString leaves that
				// text empty once the time reaches 0.
				skillCdTip[i].enabled = ( skillCdLabel[i].text == string.Empty )?false:true;
			}
			
		}
	
	}
	
	/// <summary>
	/// Returns an empty string for zero or negative seconds, and otherwise floatToTime's
	/// formatting.
	/// </summary>
	public  string SecondToString( float secs ){
		return ( secs <= 0 )?string.Empty:GlobalFormulaForEquipSystem.floatToTime( secs );
	}
	
	/// <summary>
	/// Redraws every slot and the DisplayingSkill entries from SupportManager. It runs after each
	/// change made on this screen.
	/// </summary>
	public void Reflesh(){
		
		// Slot usability is recomputed before drawing, so slot states and the lv15 text use
		// current data.
		SupportManager.singleTon.CheckSlotCanUse();
		
		// Only as many slots as both arrays cover are drawn. A locked slot shows the chazi sprite
		// with no unequip button. A usable empty slot (equip index -1) is hidden. An equipped slot
		// shows its skill's sprite and an unequip button.
		for( i = 0 ; i < Mathf.Min( equipingSkillSprite.Length , SupportManager.singleTon.supportSpriteName.Length ) ; i++ ){
			if( !SupportManager.singleTon.supportSlotCanUse[i] ){
				equipingSkillSprite[i].gameObject.SetActive( true );
				equipingSkillSprite[i].spriteName = "chazi";
				unequipEquipingSkillButton[i].SetActive( false );
			}else{
				if( SupportManager.singleTon.supportSlotEquipArray[i] == -1 ){
					equipingSkillSprite[i].gameObject.SetActive( false );
					unequipEquipingSkillButton[i].SetActive( false );
				}else{
					equipingSkillSprite[i].gameObject.SetActive( true );
					equipingSkillSprite[i].spriteName = SupportManager.singleTon.supportSpriteName[ SupportManager.singleTon.supportSlotEquipArray[i] ];
					unequipEquipingSkillButton[i].SetActive( true );
				}
			}
		}
		
		// The lv15 unlock text shows only while slot 1 cannot be used.
		skill1TextMesh.gameObject.SetActive( !SupportManager.singleTon.supportSlotCanUse[1] );
		skill1TextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString( CSSkill1Unlock , "{l}" , GlobalOption.langIndex );
		
		
		
		// Null entries in displayingSkillSpt are skipped.
		for( i = 0 ; i < displayingSkillSpt.Length ; i++ )	if ( displayingSkillSpt[i] )displayingSkillSpt[i].Reflesh();
		
	}
	
	/// <summary>
	/// Opens the active tab unless it is already open. It restyles both tab buttons and shows the
	/// active group, and the passive group is hidden one frame later.
	/// </summary>
	public IEnumerator  ToActive (){
        if( !activeSkillGroup.activeSelf ) {
			activeSkillSprite.spriteName = "ItemBox_SideButton";
			passiveSkillSprite.spriteName = "ItemBox_SideButtonDown";
			activeSkillLabel.color = Color.white;
			passiveSkillLabel.color = Color.grey;
			activeSkillGroup.SetActive( true );
			yield return null;
			passiveSkillGroup.SetActive( false );
		}
	}
	
	/// <summary>
	/// Same as ToActive, with the two tabs swapped.
	/// </summary>
	public IEnumerator  ToPassive (){
        if( !passiveSkillGroup.activeSelf ) {
			activeSkillSprite.spriteName = "ItemBox_SideButtonDown";
			passiveSkillSprite.spriteName = "ItemBox_SideButton";
			activeSkillLabel.color = Color.grey;
			passiveSkillLabel.color = Color.white;
			passiveSkillGroup.SetActive( true );	
			yield return null;
			activeSkillGroup.SetActive( false );
		}
	}
	
	/// <summary>
	/// Only a locked slot reacts. It keeps the index and shows a Yes/No popup asking whether to
	/// spend that slot's unlock cost in gems. The answer goes to PlayerForceUnlockConfirm.
	/// </summary>
	public void  EquipingSlotButtonClick ( int index  ){
		tempIndex = index;
		if( !SupportManager.singleTon.supportSlotCanUse[index] ){
			tempStr = GlobalFormulaForEquipSystem.GetACutFormString( CSUnlock , "{l}" , GlobalOption.langIndex );
			// For example, with a cost of 50, the English text becomes "Do you want to unlock this
			// slot with 50 gems?".
			tempStr = tempStr.Replace( "{num}" , string.Empty + SupportManager.singleTon.supportSlotForceUnlockCost[index] );
			PopupManager.SetCallBack( gameObject , "PlayerForceUnlockConfirm" );
			PopupManager.CallPopupTwoButtons( string.Empty , tempStr ,  GlobalFormulaForEquipSystem.GetACutFormString( CSYes , "{l}" , GlobalOption.langIndex ) , GlobalFormulaForEquipSystem.GetACutFormString( CSNo , "{l}" , GlobalOption.langIndex )  );	
		}
	}
	
	public void  PlayerForceUnlockConfirm ( string  str  ){
		// The popup returns the chosen button's text, so it is compared with the Yes text for the
		// same langIndex. On a match, the slot in tempIndex is unlocked, the view is redrawn and
		// player data is saved.
		if( str == GlobalFormulaForEquipSystem.GetACutFormString( CSYes , "{l}" , GlobalOption.langIndex ) ){
			SupportManager.singleTon.UnlockSlot( tempIndex );
			Reflesh();
			PlayerData.singleTon.SaveAll();
		}
	}
	
	public void  EquipingSlotRemoveClick ( int index  ){
		SupportManager.singleTon.UnequipASkillSlot( index );
		Reflesh();			
	}
	
	public void  DisplayingClick ( int index){
		SupportManager.singleTon.SwithchASkill( index );
		Reflesh();
	}
	
	/// <summary>
	/// Waits for SupportManager's upgrade coroutine to finish before redrawing, so the view shows
	/// its outcome. UpgradeSkill starts it with StartCoroutine.
	/// </summary>
	public  IEnumerator UpgradeClick ( int index  ){
		yield return StartCoroutine( SupportManager.singleTon.UpGradeASkill( index ) );
		Reflesh();
	}
}
