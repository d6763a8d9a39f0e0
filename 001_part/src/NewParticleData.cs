/*
 * Holds a list of emission settings, each naming a particle system index with size, lifetime and
 * count.
 */
using System;
using UnityEngine;
[Serializable]
public class OneEmit {
    public int index;
    public float size;
    public float life;
    public int count;
}
[Serializable]
public class NewParticleData : MonoBehaviour {
    public OneEmit[] myDatas;
    public virtual void Start() {
    }
    public virtual void Update() {
    }
}
