/*
 * Takes its skill index from the parent DisplayingSkill at start. A click runs SupportUIManager's
 * upgrade coroutine for that index, which redraws the screen when it finishes.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeSkill : MonoBehaviour {
	
	public DisplayingSkill myParent;
	
	public int myIndex;
	
	public void Start (){
		myIndex = myParent.myIndex;
	}
	public void OnClick (){
		StartCoroutine( SupportUIManager.singleTon.UpgradeClick( myIndex ) );		
	}
}
