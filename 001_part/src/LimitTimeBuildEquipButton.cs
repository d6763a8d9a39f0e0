/*
 * Button for one limited-time shop item: Inti shows its picture and its money cost, or gem cost
 * when money cost is not positive; clicking starts BlackMarketManager.BuildALimitTimeEquip.
 */
using UnityEngine;

[System.Serializable]
public class LimitTimeBuildEquipButton : MonoBehaviour
{
	public PlayerShopItem  myItem;
	public UILabel myLabel;
	
	public UITexture iconBG;	
	
	public virtual void  Inti ( PlayerShopItem item  ){
		myItem=item;
		
		iconBG.material=new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
		iconBG.material.mainTexture=myItem.myPic;
		
		if(myItem.myItem.moneyCost>0)
		myLabel.text=""+myItem.myItem.moneyCost;
		else
		myLabel.text=""+	myItem.myItem.gemCost;
		
		gameObject.name=gameObject.name+	myItem.id;
	}
	
	public virtual void  OnClick (){StartCoroutine(BlackMarketManager.singleTon.BuildALimitTimeEquip(myItem.myItem))  ; }
}
