/*
 * Unity component whose only member is an empty Main method.
 */
using UnityEngine;


public class NdComPlatformEventListener : MonoBehaviour {

    public void Main() { }
}
