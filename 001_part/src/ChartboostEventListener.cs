/*
 * Unity component whose only member is an empty Main method.
 */
using UnityEngine;

public class ChartboostEventListener : MonoBehaviour {

    public void Main() { }
}
