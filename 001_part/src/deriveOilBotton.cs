/*
 * Forwards a click to the deriveOil instance stored in its static myderiveOil field.
 */
using System;
using UnityEngine;

[System.Serializable]
public class deriveOilBotton : MonoBehaviour
{

    

    public virtual void Start()
    {
     
    }
    public virtual void OnClick()
    { 
        deriveOil.myderiveOil.buttonClick();
    }

    

}
