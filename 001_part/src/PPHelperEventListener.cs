/*
 * Unity component whose only member is an empty Main method.
 */
using UnityEngine;


public class PPHelperEventListener : MonoBehaviour {

    public void Main() { }
}
