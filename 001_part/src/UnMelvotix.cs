/*
 * A component whose only member is an empty Start method.
 */
using UnityEngine;

[System.Serializable]
public class UnMelvotix : MonoBehaviour {
	void Start () {
	}
}
