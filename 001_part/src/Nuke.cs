/*
 * On Awake, mirrors the x scale about half the time and sets a random y rotation; DestroyMe
 * removes the object.
 */
using System;
using UnityEngine;
[Serializable]
public class Nuke : MonoBehaviour {
    public Transform myTF;
    public virtual void Awake() {
        if (!(UnityEngine.Random.Range(0.0f, 1) <= 0.5f)) this.myTF.localScale = new Vector3(this.myTF.localScale.x * -1, this.myTF.localScale.y, this.myTF.localScale.z);
        this.myTF.localEulerAngles = new Vector3(this.myTF.localEulerAngles.x, UnityEngine.Random.Range(0.0f, 360), this.myTF.localEulerAngles.z);
    }
    public virtual void DestroyMe() {
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
