/*
 * Serializable record holding form and to integers and an arrow GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class TurtMove
{
	public TurtMove()
	{
	}
	
	public int form;
	
	public int to;
	
	public GameObject arrow;
}
