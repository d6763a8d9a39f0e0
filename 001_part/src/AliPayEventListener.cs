/*
 * Unity component whose only member is an empty Main method.
 */
using UnityEngine;


public class AliPayEventListener : MonoBehaviour {

    public void Main() { }
}
