/// <summary>
/// On Start, shows a caption chosen from CSYourId by language index, followed by the upper-cased
/// player id.
/// </summary>
[System.Serializable]
public class IdDisplayer : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static string CSYourId = "Your ID  {l}您的铭牌是  ";
    
    public UILabel myTextMesh;

    public virtual void Start()
    {
        myTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSYourId, "{l}", GlobalOption.langIndex) + PlayerData.singleTon.playerId.ToUpper();
    }
}
