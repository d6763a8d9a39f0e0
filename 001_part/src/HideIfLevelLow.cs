/*
 * On awake, if the player's level is below availbelLevel, disables the listed colliders and
 * deactivates the listed objects, then removes this component.
 */
using UnityEngine;

[System.Serializable]
public class HideIfLevelLow : MonoBehaviour {
	
	public int availbelLevel;
	public Collider[] cols;
	public GameObject[] objs;
	public void  Awake (){
		
		// With dontDisplay set, nothing is hidden.
		if( TurtManager.singleTon.dontDisplay ){
			Destroy( this );
		}else{
			// If PlayerData.singleTon is not set yet, nothing is hidden.
			if( PlayerData.singleTon && PlayerData.singleTon.playerLevel < availbelLevel ){
				foreach ( Collider col in cols ){
					col.enabled = false;
				}
				
				foreach ( GameObject obj in objs ){
					obj.SetActive( false );
				}
			}
			
			Destroy( this );	
		}
		
	}
}
