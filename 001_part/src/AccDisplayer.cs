/*
 * Each frame writes the device accelerometer reading, as text, into myText.
 */
using UnityEngine;

[System.Serializable]
public class AccDisplayer : MonoBehaviour {
	public GUIText myText;
	public void Start (){
	
	}
	
	public void Update (){
		myText.text = Input.acceleration.ToString();
	}
}
