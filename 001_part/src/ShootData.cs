/*
 * Serializable settings for one shot, whose constructor sets a damage rate of 1 and a shootSound
 * of -1.
 */
using System;
using UnityEngine;

[Serializable]
public class ShootData
{
	public Transform shootPos;

	public Transform firePos;

	public Transform shellPos;

	public int shootType;

	public float damageRate;

	public float timeToNextShoot;

	public int shootSound;

	public ShootData()
	{
		damageRate = 1f;
		shootSound = -1;
	}
}
