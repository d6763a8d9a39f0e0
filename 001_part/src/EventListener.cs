/*
 * Unity component that keeps its GameObject alive across scene loads.
 */
using UnityEngine;

public class EventListener : MonoBehaviour {
	
	
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public void Main() { }
}
