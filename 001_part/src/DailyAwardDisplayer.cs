/*
 * Shows one daily award slot from a Hashtable, choosing gems, then money, then an equipment part,
 * and blanking the slot otherwise. PlayAni and LateUpdate run a checker mark animation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DailyAwardDisplayer:MonoBehaviour
{
	public Transform myTF;
	
	public EquipInstance myEquip;
	public int myRandomEquipLevel;
	public MissionRandomAwardProp myRandomEquip;
	
	public UITexture iconBG;
	public UITexture icon;
	public Texture iconBGNull;
	public Texture iconNull;
	public Texture moneyTex;
	public Texture gemTex;
	public UILabel infoLabel;
	public GameObject sellingCheck;
	
	public UISprite meow;
	
	public float animationPhase;
	public UITexture myChecker;

	[System.NonSerialized]public static string[] strs; 
	
	public void HideChecker()
	{
		myChecker.color = new Color(1f,1,1,0);
	}
	
	public void LateUpdate()
	{
		if(animationPhase>0){
			
			// Phase falls by 2 per unit of Timer.deltaRealTime, from 1 to 0. Over that time the
			// checker goes from transparent to opaque and shrinks from twice the 95x70 size to its
			// normal size.
			animationPhase-=Timer.deltaRealTime*2f;
			
			if(animationPhase<0)animationPhase = 0;
			myChecker.color = Color.Lerp(new Color(1f,1,1,1),new Color(1f,1,1,0),animationPhase);
			myChecker.transform.localScale = new Vector3(95,70,1)*(1f+animationPhase);
		}
		
	}
	
	public void PlayAni()
	{
		animationPhase = 1;
	}
	
	public void Inti(Hashtable hash)
	{
		// Fresh materials on each call, so the textures set below apply to this slot alone.
		iconBG.material = new Material(Shader.Find("Unlit/Transparent"));
		icon.material = new Material(Shader.Find("Unlit/Transparent"));
		icon.enabled = true;
		iconBG.enabled = true;
		
		// A gem or money value of 0 falls through to the next check, because the value must parse
		// to more than zero.
		if(hash.ContainsKey("gem") &&int.Parse(hash["gem"] as string)>0)
		{
			infoLabel.text = "x"+int.Parse(hash["gem"] as string);
			iconBG.enabled = false;
			icon.material.mainTexture = gemTex;
			
		}else if(hash.ContainsKey("money") && int.Parse(hash["money"] as string)>0)
		{
			infoLabel.text = "x"+int.Parse(hash["money"] as string);
			iconBG.enabled = false;
			icon.material.mainTexture = moneyTex;
		}else if(hash.ContainsKey("parts"))
		{
			infoLabel.text = string.Empty;
			myEquip = new EquipInstance();
			myEquip.IntiDataFromWeb("meow",hash["parts"] as Hashtable);
			
			// An invalid part shows placeholder textures. myEquip is kept but stays invalid, so
			// OnClick does nothing.
			if(!myEquip.isValid)
			{
				iconBG.material.mainTexture = iconBGNull;
				icon.material.mainTexture = iconNull;
				return;
			}
			
			iconBG.material.mainTexture = myEquip.GetIconBg();
			icon.material = myEquip.GetMatClip();
		}else{
			icon.enabled = false;
			iconBG.enabled = false;
			infoLabel.text = string.Empty;
		}
	}
	
	public void OnClick()
	{
		// Only a slot that loaded valid equipment opens the equipment popup.
		if(myEquip==null)return;
		if(myEquip.isValid)
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallEquipDisplayer(myEquip,"OK");	
		}
	}
}
