/*
 * Shows a support-call picture: Start loads a texture from Resources under "SupportPlane/" plus
 * the name for the player's faction and destroys the object after StayTime seconds. Update raises
 * the material alpha by one per second and moves the object forward at mySpeed.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object=UnityEngine.Object;

[Serializable]
public class SupportPlane : MonoBehaviour
{
    public Transform myTF;
    public Texture[] myPics;
    public string[] myPicNames;
    public Renderer myRenderer;
    public float mySpeed = 5;
    public float StayTime = 5;

    public virtual void Start()
    {
        myRenderer.material.mainTexture = (Resources.Load(RuntimeServices.op_Addition("SupportPlane/", myPicNames[GlobalOption.playerFaction])) as Texture2D);
        Destroy(gameObject, StayTime);
    }

    public virtual void Update()
    {
        float alpha = myRenderer.material.color.a + Time.deltaTime;
        Color newColor = myRenderer.material.color;
        newColor.a = alpha;
        myRenderer.material.color = newColor;
        myTF.position = myTF.position + myTF.forward * mySpeed * Time.deltaTime;
    }

    public virtual void Main()
    {
    }
}
