/*
 * Runs a short spark burst. The emitter is on for 0.75 s and then off. The object is destroyed 1 s
 * later, so the emitted particles can play out, making 1.75 s in total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SparkMover : MonoBehaviour
{
    public ParticleEmitter myEmitter;

    public Transform myTf;

    public virtual IEnumerator Start()
    {
        myTf = transform;

        myEmitter.emit = true;
        yield return new WaitForSeconds(0.75f);
        myEmitter.emit = false;

        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    public void Update()
    {

    }
}
