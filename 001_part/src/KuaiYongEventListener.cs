/*
 * Unity component whose only member is an empty Main method.
 */
using UnityEngine;


public class KuaiYongEventListener : MonoBehaviour {

    public void Main() { }
}
