/*
 * A track-mark emitter: the transform followed, mark size and spacing, and the last mark's
 * position and rotation.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TrailData
{
    public Transform pos;
    public float size = 0.5f;
    public float span = 0.5f;
    public Vector3 lastPos;
    public Vector3 lastDir;
}
