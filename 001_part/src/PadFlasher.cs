/*
 * Pulses padMat's alpha between 0.2 and 1, with one full cycle per second.
 */
using UnityEngine;

[System.Serializable]
public class PadFlasher : MonoBehaviour {
	
	public Material padMat;
	
	
	public void Update (){
		// For example, at 0.25 s PingPong(0.5, 1) gives 0.5, so alpha is 0.2 + 0.8 × 0.5 = 0.6.
		var alpha = 0.2f + 0.8f * Mathf.PingPong( Time.timeSinceLevelLoad * 2 , 1 );
		Color padColor = padMat.color;
		padColor.a = alpha;
		padMat.color = padColor;
		
	}
}
