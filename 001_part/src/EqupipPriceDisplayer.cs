/*
 * Each frame writes the price for slot myIndex from BlackMarketManager's static tables. While a
 * first draw is still available, or for a free-gacha slot once Timer's freegacha countdown reaches
 * zero, the price is multiplied by equipFirstDrawCut and cuterTag is shown; out-of-range slots
 * show 0.
 */
using UnityEngine;

[System.Serializable]
public class EqupipPriceDisplayer : MonoBehaviour
{
	public int myIndex;
	public UILabel myLabel;
	public UILabel myFreeGachaLabel;
	
	[System.NonSerialized]
	public static string freeOnce="Free in  {l}下次免费  ";
	
	public bool freeGachaAvalible;
	
	public GameObject cuterTag;
	
	public virtual void  Update (){
		if(myIndex<BlackMarketManager.equipPrice.Length){
			if(BlackMarketManager.equipHaveFirstDraw[myIndex]>0||(freeGachaAvalible&&Timer.singleTon.freegacha<=0)){
				myLabel.text=""+(BlackMarketManager.equipPrice[myIndex]*BlackMarketManager.equipFirstDrawCut[myIndex]);
				if(cuterTag)
				cuterTag.SetActive(true);
			}else{
				myLabel.text=""+(BlackMarketManager.equipPrice[myIndex]);
				if(cuterTag)
				cuterTag.SetActive(false);
			}
			
		}else
		myLabel.text="0";
		
		// For free-gacha slots, shows the remaining countdown only while it runs and no first draw
		// is pending; otherwise clears the label.
		if(freeGachaAvalible&&myFreeGachaLabel){
			if(Timer.singleTon.freegacha>0&&BlackMarketManager.equipHaveFirstDraw[myIndex]<=0){
				myFreeGachaLabel.text=GlobalFormulaForEquipSystem.GetACutFormString(freeOnce)+ GlobalFormulaForEquipSystem.floatToTime((float)Timer.singleTon.freegacha)   ;
			}else
				myFreeGachaLabel.text=string.Empty;
		}
		
	}
	
	
}
