/*
 * Runs only on Windows Phone 8 and removes itself on other platforms. There, each frame copies the
 * alpha of myPicRend's material onto myLabel so the label fades with the picture. A missing label
 * reference is taken from the same GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class WPFactionTextFixer : MonoBehaviour
{
    public UILabel myLabel;

    public Renderer myPicRend;

    public virtual void Start()
    {
        if (Application.platform != RuntimePlatform.WP8Player)
        {
            Destroy(this);
        }
        else
        {
            if (!myLabel)
            {
                myLabel = (UILabel)GetComponent(typeof(UILabel));
            }
        }
    }

    public virtual void Update()
    {
        float alpha = myPicRend.material.color.a;
        Color labelColor = myLabel.color;
        labelColor.a = alpha;
        myLabel.color = labelColor;
    }

    public virtual void Main()
    {
    }
}
