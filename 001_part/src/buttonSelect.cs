/*
 * Button handler that, on click, claims the sign-in reward for its configured day.
 */
using System;
using UnityEngine;

[Serializable]
public class buttonSelect : MonoBehaviour
{
	public int dayValue;

	public virtual void OnClick()
	{
		StartCoroutine_Auto(QianDaoJiangLiMessage.singleTon.daySelect(dayValue));
	}

	public virtual void Main()
	{
	}
}
