/*
 * Serializable data holding a key, a start level, progress values and a list of TurtLesson
 * entries.
 */
using UnityEngine;

[System.Serializable]
public class TurtCampain {
    public string myKey;
    public int myStartLevel;
    public int myProsses;
    public bool prossesingAsComplete;
    public System.Collections.Generic.List<TurtLesson> myTurtLessons = new System.Collections.Generic.List<TurtLesson>();
}
