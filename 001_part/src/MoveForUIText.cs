/*
 * Keeps this object's x at the label's drawn width times mul plus std. It is set in Awake so the
 * first frame is right, then updated every frame so it follows text changes.
 */
using UnityEngine;

[System.Serializable]
public class MoveForUIText : MonoBehaviour {
	public UILabel myLabel;
	
	//transform快取
	public Transform myTF;
	public Transform textTF;
	//想讓這個textBox做事就要將他的位置改成看起來的位置
	//基本位置:y - 居中 x-靠左
	
	public float std;
	public float mul;
	
	public MoveForUIText() {
		// Default factor; a value set in the inspector replaces it.
		mul = 1;
	}
	
	public  void Awake() {
		myTF = transform;
		textTF = myLabel.transform;
		
		Vector3 position = myTF.localPosition;
		// Example: scale.x 20, relativeSize.x 3, mul 1 and std 5 give x = 65.
		position.x = textTF.localScale.x * myLabel.relativeSize.x * mul + std ;
		myTF.localPosition = position;
	}
	
	public  void Update() {
		Vector3 position = myTF.localPosition;
		position.x = textTF.localScale.x * myLabel.relativeSize.x * mul + std ;
		myTF.localPosition = position;
	}
}
