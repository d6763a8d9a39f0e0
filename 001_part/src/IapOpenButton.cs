/*
 * Clicking opens the in-app purchase window through the shared PlayerData instance.
 */
using UnityEngine;

[System.Serializable]
public class IapOpenButton : MonoBehaviour
{
    public virtual void OnClick()
    {
        PlayerData.singleTon.PopupIapWindow();
    }

    public virtual void Main()
    {
    }
}
