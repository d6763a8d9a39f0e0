/*
 * Forwards the horizontal drag distance and the press state of this widget to
 * PlayerCreatManager.singleTon.
 */
using UnityEngine;

[System.Serializable]
public class FactionDragger : MonoBehaviour
{
    public virtual void OnDrag(Vector2 delta)
    {
        PlayerCreatManager.singleTon.OnFunctionDrag(delta.x);
    }
    public virtual void OnPress(bool bol)
    {
        PlayerCreatManager.singleTon.OnFactionDrag(bol);
    }
}
