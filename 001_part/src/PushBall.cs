/*
 * Call, run as a coroutine, moves the object to pos and enables its sphere collider at the given
 * radius for 0.1 s while GameManager plays an explosion. It then disables the collider and
 * destroys the object. Awake keeps the collider off until then.
 */
using System.Collections;
using UnityEngine;
using System;
[Serializable]
public class PushBall : MonoBehaviour {
    public Transform myTF;
    public SphereCollider myCol;
    public virtual void Awake() {
        this.myCol.enabled = false;
    }
    public virtual IEnumerator Call(Vector3 pos, float radius) {
        this.myTF.position = pos;
        this.myCol.enabled = true;
        this.myCol.radius = radius;
        GameManager.singleTon.CallExplo(7, this.myTF.position + Vector3.up * 5, radius * 10);
        yield return new WaitForSeconds(0.1f);
        this.myCol.enabled = false;
        UnityEngine.Object.Destroy(this.gameObject, 0.1f);
    }
}
