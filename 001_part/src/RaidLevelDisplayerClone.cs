/*
 * Declares the same labels and bilingual strings as RaidLevelDisplayer, but Inti and OnClick have
 * empty bodies, so calling them changes no label and selects no level.
 */
using UnityEngine;

[System.Serializable]
public class RaidLevelDisplayerClone : MonoBehaviour {
	public Transform myTF;
	RaidLevelData myRaidLevel;
	
	static public string CSOccupyCost="Cost{l}消耗油料";
	static public string CSTimesLeft="Left{l}剩余次数";
	static public string CSTimesInfinity="Unlimited{l}无限";
	static public string CSDiffEasy=" Easy{l}初级";
	static public string CSDiffNoraml=" Easy{l}中级";
	static public string CSDiffHard=" Easy{l}高级";
	
	
	public UILabel nameLabel;
	public UILabel leftLabel;
	public UILabel costLabel;
	public UILabel diffLabel;
	/// <summary>
	/// Accepts the level without storing it.
	/// </summary>
	public virtual void  Inti ( RaidLevelData level   ){
		
	}
	public virtual void  OnClick (){
		
	}
	
	static public float foo;
	public virtual void  Main (){}
}
