/*
 * Shows the player's current resource rounded down to a whole number; for example, 12.9 shows
 * "12".
 */
using System;

using UnityEngine;

[System.Serializable]
public class RtsResourceLabel : MonoBehaviour
{
	public Player player;
    public UILabel myLabel;

	public virtual void Update()
	{
		myLabel.text = string.Empty + Mathf.Floor(player.GetResource());
	}
}
