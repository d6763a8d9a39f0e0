using UnityEngine;

[System.Serializable]
public class DeleteAllAndQuit : MonoBehaviour {
	/// <summary>
	/// Deletes every saved PlayerPrefs key and quits.
	/// </summary>
	public void OnClick (){
		PlayerPrefs.DeleteAll();
		Application.Quit();
	}
}
