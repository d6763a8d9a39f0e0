/*
 * Deletes every saved PlayerPrefs key when the component starts.
 */
using UnityEngine;

[System.Serializable]
public class DestroyAll : MonoBehaviour {

	public virtual void Start () {
		PlayerPrefs.DeleteAll();
	}
	public virtual void Update () {
	}
	public virtual void Main () {

	}
}
