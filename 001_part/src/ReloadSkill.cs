/*
 * Click handler that copies its index from the parent skill row on Start, then asks for that
 * skill's cooldown.
 */
using UnityEngine;

[System.Serializable]
public class ReloadSkill : MonoBehaviour
{
	public DisplayingSkill myParent;
	
	public int myIndex;
	
	public virtual void Start()
	{
		myIndex = myParent.myIndex;
	}
	
	public virtual void OnClick()
	{
		SupportManager.singleTon.TryCoolDownASkill(myIndex);
	}
}
