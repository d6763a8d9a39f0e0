/*
 * Fades the widget from the first color to the second and back every two seconds, using real time
 * so that timeScale does not stop it.
 */
using UnityEngine;

[System.Serializable]
public class NGUIWidgetFlash : MonoBehaviour {
	public UIWidget myWidget;
	public Color myColor1;
	public Color myColor2;
	
	public NGUIWidgetFlash() {
		myColor1 = Color.white;
		myColor2 = Color.gray;
	}
	
	public  void Update() {
		myWidget.color = Color.Lerp(myColor1,myColor2 ,Mathf.PingPong(Time.realtimeSinceStartup *  1, 1));
	}
}
