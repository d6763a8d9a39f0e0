/*
 * Click handler that asks the support manager to try cooling down research.
 */
using UnityEngine;

[System.Serializable]
public class ClearResearchCd : MonoBehaviour
{
	public virtual void OnClick()
	{
		SupportManager.singleTon.TryCoolDownResearch();
	}
}
