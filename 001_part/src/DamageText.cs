/*
 * Shows a floating damage or heal number above a unit, and adds up repeated hits into one label.
 * Inti links the text and the unit both ways, so the unit can send more damage through
 * UpdateDamage. Update unlinks it after a pause in hits or after a fixed lifetime, fades it and
 * destroys the object.
 */
using UnityEngine;

using Boo.Lang;

[System.Serializable]
public class DamageText : MonoBehaviour
{
    public static float timeToReleaseIfNoUpdate = 0.3f;
    public static float timeToForceReleash = 0.6f;

    public Transform myTF;
    public Unit myUnit; // 归入，攻击目标

    public UILabel myLabel;
    public float textAlpha;

    public Animation myAnimation;

    public float curNoUpdateTime;
    public float curForceReleaseTime;

    public int totalDamage;

    public void Update()
    {
        curNoUpdateTime += Time.deltaTime;
        curForceReleaseTime += Time.deltaTime;

        // Unlinks after 0.3 s without a hit. Separately, it unlinks once the other timer reaches
        // 0.6 s; UpdateDamage does not reset that timer. After unlinking, new hits on the unit
        // need a new text.
        if (curNoUpdateTime >= timeToReleaseIfNoUpdate && myUnit) Release();
        if (curForceReleaseTime >= timeToForceReleash && myUnit) Release();

        // Alpha starts at 2 and drops 4 per second. The label stays opaque for 0.25 s, then fades
        // over 0.25 s, and the object is destroyed about 0.5 s after the last reset.
        textAlpha -= Time.deltaTime * 4;
        if (textAlpha < 0) Destroy(gameObject);
        float tempFloat = Mathf.Clamp01(textAlpha);
        Color tempColor = myLabel.color;
        tempColor.a = tempFloat;
        myLabel.color = tempColor;
    }

    public virtual void Inti(int damageAmount, Unit unit)
    {
        gameObject.SetActive(true);
        totalDamage = damageAmount;
        myUnit = unit;
        if (myUnit) myUnit.myDamageText = this;

        // Positive amounts read as damage ("-30"). Zero or negative amounts are shown white as a
        // heal with the sign flipped, so -30 reads "+30".
        if (damageAmount > 0) myLabel.text = "-" + totalDamage; 
        else
        {
            myLabel.color = Color.white;
            myLabel.text = "+" + (totalDamage * -1);
        }

        textAlpha = 2f;
    }

    public virtual void UpdateDamage(int damageAmount)
    {
        curNoUpdateTime = 0;

        totalDamage += damageAmount;

        // The branch is chosen by the new hit's sign, but the text shows the running total.
        if (damageAmount > 0) myLabel.text = "-" + totalDamage; 
        else
        {
            myLabel.color = Color.white;
            myLabel.text = "+" + (totalDamage * -1);
        }

        // Rewinds the animation and restores alpha so each new hit restarts the pop and fade.
        myAnimation.Rewind();
        textAlpha = 2f;
    }

    public virtual void Release()
    {
        if (myUnit) myUnit.myDamageText = null;
        myUnit = null;
    }
}
