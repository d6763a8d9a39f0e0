/*
 * Drives a money popup in two phases timed by Timer.deltaRealTime. First, Update steps the
 * AddMoneyPopup animation clip by hand. Once the clip reaches its length, startFlying switches on.
 * The popup then rises while its texture and label fade, and the object is destroyed once the
 * texture's alpha reaches zero.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PopupMoneyText : MonoBehaviour
{
    public Transform myTF;

    public Animation myAnimation;

    public UITexture mySprite;

    public UILabel myLabel;

    public bool startFlying;

    public virtual void Start()
    {
        // Speed zero stops the clip from advancing on its own, so only the manual time steps in
        // Update move it.
        myAnimation["AddMoneyPopup"].speed = 0;
    }

    public virtual void Update()
    {
        if (startFlying)
        {
            Vector3 temp0 = myTF.localPosition;
            // It rises 250 local units per second and alpha falls by 1 per second, so a fully
            // opaque popup is gone after about one second of flight.
            temp0.y = myTF.localPosition.y + 250 * Timer.deltaRealTime;
            myTF.localPosition = temp0;

            Color temp2 = mySprite.color;
            temp2.a = mySprite.color.a - Timer.deltaRealTime;
            mySprite.color = temp2;

            Color temp4 = myLabel.color;
            temp4.a = myLabel.color.a - Timer.deltaRealTime;
            myLabel.color = temp4;

            if (!(mySprite.color.a > 0))
            {
                Destroy(gameObject);
            }
        }
        else
        {
            myAnimation["AddMoneyPopup"].time = myAnimation["AddMoneyPopup"].time + Timer.deltaRealTime;
            if (myAnimation["AddMoneyPopup"].time >= myAnimation["AddMoneyPopup"].length)
            {
                startFlying = true;
            }
        }
    }

    public virtual void Main()
    {
    }
}
