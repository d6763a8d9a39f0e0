/*
 * On Start, overwrites myColor with the componentwise product (0, 0.5, 0, 1).
 */
using UnityEngine;

[System.Serializable]
public class ColorTest : MonoBehaviour {
	public Color myColor;
	public void Start(){
		myColor=new Color(0.5f,0.5f,0)*new Color(0,1,1);
	}
	public void Update(){
		
	}
}
