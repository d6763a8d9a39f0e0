/*
 * SelectButton marks only the button at index as selected and clears all the others; an index out
 * of range clears every button.
 */
using UnityEngine;

[System.Serializable]
public class LabelButtons : MonoBehaviour {
	public OneLabelButton[] buttons;
	
	public  void Start() {
		
	}

	
	public  void Update() {
		
	}
	
	public  void SelectButton(int index) {
		for(int i = 0 ; i < buttons.Length ; i++) {
			buttons[i].Select(index == i);
		}
	}
}
