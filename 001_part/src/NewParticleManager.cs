/*
 * Emits particle bursts from a fixed array of particle systems, reached through the singleTon set
 * in Awake. The data overloads pass each OneEmit entry to the index overload, one of them scaling
 * the size. The index overload moves the chosen system to the position, sets size and lifetime,
 * then emits.
 */
using System;
using UnityEngine;
[Serializable]
public class NewParticleManager : MonoBehaviour {
    [NonSerialized]
    public static NewParticleManager singleTon;
    public NewParticleData myData;
    public ParticleSystem[] myPats;
    public bool xyPanel;
    public virtual void Awake() {
        singleTon = this;
    }
    public virtual void ParticleEmit(NewParticleData data, Vector3 pos) {
        int n = 0;
        OneEmit[] emits = data.myDatas;
        for (int total = emits.Length; n < total; n++) this.ParticleEmit(emits[n].index, pos, emits[n].size, emits[n].life, emits[n].count);
    }
    public virtual void ParticleEmit(NewParticleData data, Vector3 pos, float sizeMulitply) {
        int n = 0;
        OneEmit[] emits = data.myDatas;
        for (int total = emits.Length; n < total; n++) this.ParticleEmit(emits[n].index, pos, emits[n].size * sizeMulitply, emits[n].life, emits[n].count);
    }
    public virtual void ParticleEmit(int index, Vector3 pos, float size, float life, int count) {
        // In xyPanel mode the system keeps its own z and takes x and y from pos; otherwise it
        // keeps its own y and takes x and z.
        if (this.xyPanel) this.myPats[index].transform.position = new Vector3(pos.x, pos.y, this.myPats[index].transform.position.z); else this.myPats[index].transform.position = new Vector3(pos.x, this.myPats[index].transform.position.y, pos.z);
        this.myPats[index].startSize = size;
        this.myPats[index].startLifetime = life;
        this.myPats[index].Emit(count);
    }
}
