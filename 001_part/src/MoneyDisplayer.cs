/*
 * Shows the player's money on a text mesh, easing the shown figure toward PlayerData's value each
 * frame instead of jumping to it.
 */
using UnityEngine;

[System.Serializable]
public class MoneyDisplayer : MonoBehaviour {
	public float displayedMoney;
	public TextMesh myTextMesh;

	public void Start () {
		// Starting at the current amount means no count-up on load.
		displayedMoney = PlayerData.singleTon.playerMoney;
	}
	
	// Update is called once per frame
	public void Update () {
		if(displayedMoney>PlayerData.singleTon.playerMoney)
		{
			// Step is the larger of a lerp and 1; e.g. 100 toward 0 at deltaTime 0.02 gives 90;
			// the next line clamps overshoot.
			displayedMoney=Mathf.Min(Mathf.Lerp(displayedMoney,PlayerData.singleTon.playerMoney,Time.deltaTime*5),displayedMoney-1);
			if(displayedMoney<PlayerData.singleTon.playerMoney)displayedMoney=PlayerData.singleTon.playerMoney;
		}
		else if(displayedMoney<PlayerData.singleTon.playerMoney)
		{
			displayedMoney=Mathf.Max(Mathf.Lerp(displayedMoney,PlayerData.singleTon.playerMoney,Time.deltaTime*5),displayedMoney+1);
			if(displayedMoney>PlayerData.singleTon.playerMoney)displayedMoney=PlayerData.singleTon.playerMoney;
		}
		// "f0" rounds to whole dollars.
		myTextMesh.text="$ "+displayedMoney.ToString("f0");
	}
}
