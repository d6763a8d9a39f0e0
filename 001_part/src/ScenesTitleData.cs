/*
 * Per-scene title settings; buttomType starts at -1 unless set otherwise.
 */
using UnityEngine;

[System.Serializable]
public class ScenesTitleData {
	public string sceneName;
	public int titleType;
	public int buttomType;
	public ScenesTitleData(){buttomType = -1;}
}
