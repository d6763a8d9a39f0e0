/*
 * At start fills the TextMesh with two rows of sample text and numbers, separated by tabs, with a
 * newline between the rows.
 */
using UnityEngine;

[System.Serializable]
public class SplashTTest : MonoBehaviour {
	
	public TextMesh myMesh;
	
	
	public void Start (){
		myMesh.text = "呵呵" + "\t" + "99" + "\t" +"999" + "\t" + "9999" + "\t" + "啊" + "\n";
		myMesh.text = myMesh.text + "呵呵呵呵" + "\t" + "999" + "\t" + "9999" + "\t" + "99999" + "\t" + "啊啊";
	}
	
	public void Update (){
		
	}
}
