/*
 * Sweeps the object's X rotation in 30-degree steps and emits one particle per step, spraying
 * particles around a circle.
 */
using UnityEngine;
using System.Collections;

public class testUnvisiable : MonoBehaviour {
    public float x;
    public float x2;
	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
        // x is never reset, so the whole sweep runs in a single frame (12 steps from 0) and later
        // frames skip the loop.
        for (; x < 360; )
        {
            x += 30;
            this.gameObject.particleSystem.Emit(1);
            this.transform.localEulerAngles = new Vector3(x, -90, -90);
        }
	}

    public IEnumerator aaa() {
        yield return new WaitForSeconds(1);

        // Same sweep as Update, run after a one-second wait on its own counter x2.
        for (; x2 < 360; )
        {
            x2 += 30;
            this.gameObject.particleSystem.Emit(1);
            this.transform.localEulerAngles = new Vector3(x2, -90, -90);
        }
        Debug.Log(49);
    }
}
