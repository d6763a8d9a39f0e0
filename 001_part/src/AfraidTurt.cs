/*
 * Deactivates its own GameObject on any frame where TurtManager.displaying is true and the player
 * level is 5 or higher.
 */
using UnityEngine;

[System.Serializable]
public class AfraidTurt : MonoBehaviour {
	public void Start (){
	
	}
	
	public void Update (){
		if( TurtManager.displaying && PlayerData.singleTon.playerLevel > 4 )	gameObject.SetActive( false );
	}
}
