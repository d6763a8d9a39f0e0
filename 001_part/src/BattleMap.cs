/*
 * Unity component holding background and level icon transforms; lifecycle methods do nothing.
 */
using UnityEngine;

using System;

[Serializable]
public class BattleMap : MonoBehaviour
{
	public Transform bgTF;
	public Transform[] levelIconTF;
	
	public void Awake() {}
	public void Start() {}
	public void Update() {}
	public void Main() {}
}
