using UnityEngine;

[System.Serializable]
public class DeleteAllAndQuit : MonoBehaviour {
	/// <summary>
	/// This click handler does nothing.
	/// </summary>
	public void OnClick (){}
}
