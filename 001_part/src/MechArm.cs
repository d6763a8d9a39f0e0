/*
 * Plays a two-arm mechanical animation at a given position. Goto runs the hj2 and hj3 clips
 * forward, freezes them while the particle emitter sparks sparkTime times, then runs them backward
 * and deactivates the object.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class MechArm : MonoBehaviour
{
    public MechArm()
    {
        this.speedRate = 1;
        this.sparkTime = 2;
        this.sparkContinue = 0.5f;
        this.sparkOffset = 0.5f;
    }
    public Animation rightArmAnim;
    public Animation leftArmAnim;
    public ParticleEmitter myPat;
    public float speedRate;
    public int sparkTime;
    public float sparkContinue;
    public float sparkOffset;
    private int i;
    public virtual IEnumerator Goto(Vector3 pos)
    {
        ((Component)this).transform.position = pos;
        this.rightArmAnim.Rewind();
        this.leftArmAnim.Rewind();
        this.rightArmAnim["hj2"].speed = this.speedRate;
        this.leftArmAnim["hj3"].speed = this.speedRate;
        // Waits for the forward clip scaled by speed, plus a small margin. With a 1-second clip
        // and the default speed and sparks, the sequence takes 1.1 + 2 × (0.5 + 0.5) + 1 = 4.1
        // seconds.
        yield return new WaitForSeconds(this.rightArmAnim["hj2"].length / this.speedRate + 0.1f);
        this.rightArmAnim["hj2"].speed = 0f;
        this.leftArmAnim["hj3"].speed = 0f;
        this.i = 0;
        while (this.i < this.sparkTime)
        {
            this.myPat.emit = true;
            yield return new WaitForSeconds(this.sparkContinue);
            this.myPat.emit = false;
            yield return new WaitForSeconds(this.sparkOffset);
            this.i++;
        }
        // A negative speed plays both clips backward from the frame where they were frozen.
        this.rightArmAnim["hj2"].speed = -this.speedRate;
        this.leftArmAnim["hj3"].speed = -this.speedRate;
        yield return new WaitForSeconds(this.rightArmAnim["hj2"].length / this.speedRate);
        ((Component)this).gameObject.SetActive(false);
    }
    public virtual void OnDisable()
    {
        this.myPat.emit = false;
        ((Component)this).gameObject.SetActive(false);
    }
    public virtual void Main() {}
}
