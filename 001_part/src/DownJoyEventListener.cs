/*
 * Unity component whose only member is an empty Main method.
 */
using UnityEngine;

public class DownJoyEventListener : MonoBehaviour {

    public void Main() { }
}
