/*
 * Reads the midday and night oil claim windows from "user/daily_sp/". It fills a label with the
 * first two characters of each start and end time and enables claiming when either window's status
 * is true, checking midday first. A click through buttonClick sends the chosen window to
 * "user/receive_sp/". On success it removes the "daily_sp" warning and switches the UI to its
 * greyed state through whenFalse. The static myderiveOil is how deriveOilBotton reaches the live
 * instance.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class deriveOil : MonoBehaviour
{
    public System.Collections.Hashtable Datas;
    public UILabel lable;
    public GameObject huibutton;
    public GameObject youTong;
    public GameObject buttonLight;
    string str1;
    string str2;
    string str3;
    string str4;
    bool LingYou;
    int  middaySP;
    int  nightSP;
    private string nightAndMidday;
    int ciShu;


    [System.NonSerialized]
    public static deriveOil myderiveOil;
    public virtual void Start()
    {
        // Registers the instance before fetching, so button clicks can find it.
        myderiveOil = this;
        StartCoroutine(getOilTime());
    }
    public virtual void buttonClick()
    {
        // Requests are sent only after getOilTime found an open window.
        if(LingYou)
        StartCoroutine(sendRequest());
    }
    public virtual  IEnumerator getOilTime()
    {
        WWWForm form = new WWWForm();
         NetDataHash resultHash = new NetDataHash();
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/daily_sp/", form, resultHash, true));
        if (resultHash.isValid)
        {
           
            Datas = resultHash.hash;

            Hashtable middayHash = Datas["midday"] as Hashtable;
            Hashtable nightHash = Datas["night"] as Hashtable;

            str1 = (middayHash["start"] as string).Substring(0, 2);
            str2 = (middayHash["end"] as string).Substring(0, 2);
            str3 = (nightHash["start"] as string).Substring(0, 2);
            str4 = (nightHash["end"] as string).Substring(0, 2);
            middaySP = int.Parse(middayHash["sp"] as string);
            nightSP = int.Parse(nightHash["sp"] as string);
            // Placeholders {1} to {4} become the midday start, midday end, night start and night
            // end.
            lable.text = LocLang.GetLocString("yao_lingYou").Replace("{1}", str1).Replace("{2}", str2).Replace("{3}", str3).Replace("{4}", str4);
            // Midday wins when both windows report true, so only one claim is offered at a time.
            if (bool.Parse(middayHash["status"] as string))
            {
                LingYou = true;
                nightAndMidday = "midday";
               
            }
            else if (bool.Parse(nightHash["status"] as string))
            {
                LingYou = true;
                nightAndMidday = "night";

            }
            else
            {
                whenFalse();
            }


        }
        


    }


    public virtual  IEnumerator sendRequest()
    {
        // Blocks a second claim after whenFalse has cleared the window name.
        if (string.IsNullOrEmpty(nightAndMidday))
            yield break;

        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        form.AddField("time_type", nightAndMidday);
       
       
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/receive_sp/", form, resultHash, true));
        if (resultHash.isValid)
        {
            // The warning is removed and the UI reset only on a valid reply; a failed request
            // leaves the button active.
            WarningManager.RemoveWarning("daily_sp");
            whenFalse();
         
        }
     
        
        
    }
    /// <summary>
    /// Hides the lit button and oil can, shows the grey button, and clears the window name.
    /// </summary>
    public virtual void whenFalse()
    {
        LingYou  = false;
        buttonLight.SetActive(false);
        youTong.SetActive(false);
        huibutton.SetActive(true);
        nightAndMidday = string.Empty;
    }

}
