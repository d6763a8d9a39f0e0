/*
 * Each frame shows haveBuffSprite while Timer reports time left on buffId, and noBuffSprite
 * otherwise.
 */
using UnityEngine;

[System.Serializable]
public class BuffDisplayer : MonoBehaviour {
	public UISprite mySprite;
	
	public string buffId;
	public string haveBuffSprite;
	public string noBuffSprite;
	
	
	public  void Update() {
		//不是時間到就是沒有延時buff
		if(Timer.singleTon.GetBuffTime(buffId) > 0) {
			mySprite.spriteName = haveBuffSprite;
		}else{
			mySprite.spriteName = noBuffSprite;
		}
	}
}
