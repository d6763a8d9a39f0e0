/// <summary>
/// On click, starts the shared UI manager's gift-window coroutine.
/// </summary>
[System.Serializable]
public class DailyGiftOpen : UnityEngine.MonoBehaviour
{
    public virtual void OnClick()
    {
        StartCoroutine_Auto(StaticUIManager.singleTon.OpenGiftWindow());
    }
}
