/*
 * Shows a unit's attack and defence power as two segmented bars that follow the unit. Inti ranks
 * raw DPS and raw HP against the doubling thresholds in aArray and dArray. Each bar is coloured by
 * its rank and filled by progress within that rank. LateUpdate keeps the meter at the unit's
 * position plus posOffset.
 */
using UnityEngine;

public class BattlePowerMetor : MonoBehaviour
{
	public Transform myTF;
	
	public Transform myUnitTF;
	public Vector3 posOffset;
	
	public UIFilledSprite aBar;
	public UIFilledSprite dBar;
	
	public Color[] colorArray;
	
	public float gridCount=35;
	
	[System.NonSerialized] public static int[] aArray=new int[]{80,160,320,640,1280,2560};
	[System.NonSerialized] public static int[] dArray=new int[]{1250,2500,5000,10000,20000,40000};
	
	[System.NonSerialized] public static Vector2 tempVector2;
	
	private int aRank,dRank;
	private float aRate,dRate;
	
	public void Inti(UnitData data, Transform unitTF)
	{
		if(data==null || !data.isValid) return;
		if(unitTF) myUnitTF=unitTF;
		
		if(data!=null)
		{
			gameObject.SetActive(true);
			
			data.ReCountUnitRawData();
			
			// The returned x is used as the rank and y as the progress inside it. The rate is y
			// divided by that rank's threshold.
			tempVector2=GlobalFormulaForEquipSystem.AddExpToLevelUp((new Vector2(0,0)),(int)data.rawDPS,aArray);
			aRank=(int)tempVector2.x;
			// A rank equal to the table length means the value passed the last threshold, so the
			// last rank is used with a full bar.
			if(aRank==aArray.Length) 
			{
				aRank--;
				aRate=1;
			}
			else aRate=tempVector2.y/float.Parse(aArray[aRank]+"");
			
			tempVector2=GlobalFormulaForEquipSystem.AddExpToLevelUp(new Vector2(0,0),(int)data.rawHP,dArray);
			dRank=(int)tempVector2.x;
			if(dRank==dArray.Length) 
			{
				dRank--;
				dRate=1;
			}
			else dRate=tempVector2.y/float.Parse(dArray[dRank]+"");
			
			// Colours are indexed rank+1, so colorArray needs one more entry than the threshold
			// table. Fill rounds up to whole grids with at least one shown: rate 0.5 with 35 grids
			// gives 18/35.
			aBar.color=colorArray[aRank+1];
			aBar.fillAmount=Mathf.Max(1, Mathf.Ceil((aRate)*gridCount))/gridCount;
			
			dBar.color=colorArray[dRank+1];
			dBar.fillAmount=Mathf.Max(1, Mathf.Ceil((dRate)*gridCount))/gridCount;
			
			
			if(myTagDisplayer) myTagDisplayer.Display(data.GetTagTextures());
		}
		else gameObject.SetActive(false);
	}
	
	public UnitTagDisplayer myTagDisplayer;
	
	
	public void LateUpdate()
	{
		if(myUnitTF) myTF.position=myUnitTF.position+posOffset;
	}

}
