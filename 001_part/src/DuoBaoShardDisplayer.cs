/*
 * Drives one shard entry in a list. Inti fills the icon, name and required count from the shard
 * and from an equip built only for display. Update then re-reads the held count every frame and
 * enables or greys the combine button. Inti must run before Update, because Update reads myShard.
 * The combine click leads to ConfirmChange, which posts the shard index to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class DuoBaoShardDisplayer : MonoBehaviour {
	
	public Transform myTF;
	public ShardSlot myShard;
	public EquipInstance myEquip;
	
	public UITexture iconBG;
	public UITexture icon;
	
	public Texture iconBGNull;
	public Texture iconNull;
	
	
	public int netCount;
	public int totalCount;
	public int needCount;
	
	
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	
	
	public UILabel heChengButtonLabel;
	public UILabel qingDuoButtonLabel;
	
	public UISprite bg;
	
	
	public virtual void  Start (){
		qingDuoButtonLabel.text = LocLang.GetLocString("DuoBao_qiangDuo");
		heChengButtonLabel.text = LocLang.GetLocString("DuoBao_heCheng");		
	}
	
	public virtual void  Inti ( ShardSlot shard  ){
		myShard = shard;
		
		myEquip = shard.CreatAnEquipForDisplay();
		
		// Both textures get their own soft-clip materials first, so the empty-slot branch has
		// materials to set textures on; the filled branch swaps these for the equip's clip
		// materials.
		iconBG.material = new Material((Shader.Find("Unlit/Transparent Colored (SoftClip)")));
		icon.material = new Material((Shader.Find("Unlit/Transparent Colored (SoftClip)")));
		
		if(shard.myShardType==null){
			iconBG.material.mainTexture = iconBGNull;
			icon.material.mainTexture = iconNull;
			nameLabel.text = string.Empty;
			infoLabel1.text = string.Empty;
			infoLabel2.text = string.Empty;
			
		}else{
			netCount = shard.myShardCount;
			needCount = shard.myShadeExchangeCount;
			
			iconBG.material = myEquip.GetIconBgMatClip();
			icon.material = myEquip.GetMatClip();
			
			// The hex colour tag opens an NGUI colour span that the appended "[-]" closes, so the
			// name shows in the equip's colour.
			nameLabel.text = GlobalFormulaForEquipSystem.ColorToHexForNgui(myEquip.myColor);
			nameLabel.text += myEquip.RefleshName()+"[-]";
			
			
		}
		
		// The object name starts with "0" when enough shards are held and "1" otherwise, followed
		// by the rarity string; Update keeps this prefix current.
		if(netCount>=needCount)
			name = "0" + shard.myShardType.GetRarityString(true);
		else
			name = "1" + shard.myShardType.GetRarityString(true);
	
	}
	
	public virtual void  Update (){
		netCount = myShard.myShardCount;
		infoLabel1.text = LocLang.GetLocString("DuoBao_shuLiang")+"\n"+netCount;
		
		if(netCount>=needCount){
			infoLabel2.text = LocLang.GetLocString("DuoBao_xuQiu")+"\n"+needCount;
			name = "0" + myShard.myShardType.GetRarityString(true);
			// The button's collider sits on the label's parent, so turning it off stops clicks
			// while fewer shards are held than needed.
			heChengButtonLabel.transform.parent.collider.enabled = true;
			heChengButtonLabel.color = Color.white;
			
		}else{
			// The NGUI tag shows the required count in red when it cannot yet be met.
			infoLabel2.text = "[ff0000]"+LocLang.GetLocString("DuoBao_xuQiu")+"\n"+needCount+"[-]";
			name = "1" + myShard.myShardType.GetRarityString(true);
			heChengButtonLabel.transform.parent.collider.enabled = false;
			heChengButtonLabel.color = Color.grey;		
		}
	}
	
	public virtual void  LookDetail (){
		if(myEquip!=null){
			PopupManager.SetCallBack(null, "");	
			PopupManager.CallEquipDisplayer(myEquip, "OK");
		}
	}
	
	public virtual void  OnClickButQiangDuo (){
		DuoBaoManager.singleTon.qiangDuoListMess2(myShard.myShardIndex);
	}
	
	public virtual void  OnClickButHeCheng (){
		// The count is checked again here, because the click may arrive before Update has disabled
		// the button.
		if(netCount>=needCount)
			StartCoroutine_Auto (ConfirmChange ());
	}
	
	public virtual void  AskChange ( string str  ){
		// Only a reply equal to the localised "_Yes" string starts the combine request; any other
		// string does nothing.
		if(str == LocLang.GetLocString("_Yes"))
			StartCoroutine_Auto (ConfirmChange ());
	}
	
	/// <summary>
	/// Sends the combine request for this shard index; on success shows the first new equip (the
	/// request path has already added them to the player) and rebuilds the shard view.
	/// </summary>
	public virtual IEnumerator  ConfirmChange (){
		WWWForm form = new WWWForm ();
		form.AddField( "tchip_id", myShard.myShardIndex );
			
		NetDataHash resultHash = new NetDataHash();
		// The coroutine waits for SendData to finish before resultHash is read.
		yield return StartCoroutine_Auto( NetDatatransformer.singleTon.SendData( "equip/synth_tchip/", form, resultHash, true ) );
		
		if(resultHash.isValid){
			
			List<EquipInstance> newEqArray = RandomEquipManager.ImportEquips(resultHash.hash["parts"] as Hashtable);
		
			if(newEqArray.Count>0)
			{
				PopupManager.SetCallBack(null, "");
				PopupManager.CallEquipDisplayer(newEqArray[0], "OK");
			}
			
			// The shard view is rebuilt only on a valid reply, so a failed request leaves the
			// current display as it is.
			DuoBaoManager.singleTon.GotoShardShow2();
		}	
	}
}
