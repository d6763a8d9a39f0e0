/*
 * Unity component whose only member is an empty Main method.
 */
using UnityEngine;


public class AsSDKEventListener : MonoBehaviour {

    public void Main() { }
}
