/*
 * Serializable record for one support action: its type, a transform, generic values, and the delay
 * before the next action.
 */
using System;
using UnityEngine;

[Serializable]
public class SupportAction {
    public SupportActionType type;
    public Transform pos;
    public float value1;
    public float value2;
    public float value3;
    public float value4;
    public float value5;
    public Vector3 valueVector3;
    public string valueStr;
    public float timeToNextAction;
}
