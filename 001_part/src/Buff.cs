/*
 * Serializable record of a key and its remaining time, kept as text.
 */
using System;

[Serializable]
public class Buff
{
	public string key;

	public string leftTime;
}
