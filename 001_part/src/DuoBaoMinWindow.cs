/*
 * Small window for the free-war item. Start localizes its three labels, the open and close methods
 * toggle the backdrop together with the window, and UseInterference starts ItemManager's use of
 * the "FREEWAR" item.
 */
using UnityEngine;

public class DuoBaoMinWindow : MonoBehaviour
{
    public GameObject minWin;
    public GameObject back;
    public UILabel TopLable;
    public UILabel mesLable;
    public UILabel useLable;

    void Start()
    {
        useLable.text = LocLang.GetLocString("DuoBao_use");
        mesLable.text = LocLang.GetLocString("DuoBao_mianZhanTiShi");
        TopLable.text = LocLang.GetLocString("DuoBao_mianZhan");
    }
    public void UseInterference()
    {
        StartCoroutine(ItemManager.singleTon.UseItem("FREEWAR", true));
    }
    public void UseMinWinOpen()
    {
        back.SetActive(true);
        minWin.SetActive(true);
    }
    public void UseMinWinClose()
    {
        minWin.SetActive(false);
        back.SetActive(false);
    }

}
