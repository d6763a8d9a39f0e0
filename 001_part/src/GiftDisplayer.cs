/// <summary>
/// Shows one gift in the list. Inti fills the name label, the icon and an award text from a Gift.
/// GoGet hands that gift to the UI manager's coroutine, which claims it and then rebuilds the list.
/// </summary>
[System.Serializable]
public class GiftDisplayer : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static string[] strs;
    
    public UnityEngine.Transform myTF;
    public UnityEngine.GameObject myButtonGo;
    public UILabel myButtonLabel;

    public Gift myMission;
    public GenricIcon myIcon;
    public UILabel nameLabel;
    public UILabel infoLabel1;
    public UILabel infoLabel2;
    public UnityEngine.GameObject sellingCheck;
    public UISprite meow;
    public TurtPosReporter myReporter;

    public virtual void Inti(Gift gift)
    {
        myMission = gift;
        nameLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(gift.giftInfo);
        myIcon.IntiFromWebFormat(myMission.giftType, myMission.giftContent, true);
        // The caption ends with a newline so the icon's longInfo, appended next, starts on its own
        // line.
        infoLabel2.text = LocLang.GetLocString("Gift_Award") + '\n';
        infoLabel2.text = infoLabel2.text + myIcon.longInfo;
        // Names the object after the gift id, e.g. id 42 gives "42".
        gameObject.name = string.Empty + gift.giftid;
    }

    public virtual void GoGet()
    {
        StartCoroutine_Auto(GiftUIManager.singleTon.FinsihAMission(myMission));
    }
}
