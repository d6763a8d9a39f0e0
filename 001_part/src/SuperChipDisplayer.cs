/*
 * Shows the current count of the "SUPERCHIP" item every frame and asks the item manager to buy one
 * on request.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

[Serializable]
public class SuperChipDisplayer : MonoBehaviour
{
	public UILabel myTextMesh;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		myTextMesh.text = "" + ItemManager.singleTon.myItemDic["SUPERCHIP"].count;
	}

	public virtual void Buy()
	{
		ItemManager.singleTon.PlayerWantToBuyItem("SUPERCHIP", false);
	}

	public virtual void Main()
	{
	}
}
