/*
 * Emits one red particle at the origin from the assigned system every frame.
 */
using System;
using UnityEngine;
[Serializable]
public class ParticleTest : MonoBehaviour {
    public ParticleSystem ps;
    public virtual void Start() {
    }
    public virtual void Update() {
        this.ps.Emit(Vector3.zero, Vector3.zero, 0.5f, 0.5f, Color.red);
    }
}
