/*
 * Each frame, looks for the button whose key equals the evolution manager's current item. It hides
 * the highlight texture when no button matches, or moves the highlight onto the matching button
 * with a z offset.
 */
using UnityEngine;

[System.Serializable]
public class ItemSelectedForEvolution : MonoBehaviour {

	public Transform myTF;
	
	public UITexture myTex;
	
	public ItemDisplayerForPartEvolution[] buts;
	
	private int i;
	private int j;
		
	void Awake () {
		myTF = transform;
	}
	
	void Update () {
		// -1 marks that no button matched, and it stays -1 when buts is empty.
		j = -1;
		
		for(i = 0;i < buts.Length;++i){
			if(buts[i].myKey == PartEvolutionManager.singleTon.curItem){
				j = i;
				break;
			}
		}
		
		if(j == -1) myTex.enabled = false;
		else {
			myTex.enabled = true;
			// i still equals j here because the loop broke at the match.
			myTF.localPosition = buts[i].transform.localPosition;
			// A button at z = 0 puts the highlight at z = -30.
			float theValue1 = myTF.localPosition.z - 30;
			var theTemp1 = myTF.localPosition;
			theTemp1.z = theValue1;
			myTF.localPosition = theTemp1;
		}
		
	}
}
