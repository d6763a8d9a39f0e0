/*
 * Draws minimap dots by emitting particles, reached through the singleTon set in Awake, which
 * takes the map center as the midpoint of the two camera borders. A position is offset from the
 * center, scaled by 0.1, flattened to y 0, and its z divided by the level's land length.
 */
using System;
using UnityEngine;
[Serializable]
public class Radar : MonoBehaviour {
    [NonSerialized]
    public static Radar singleTon;
    public ParticleSystem radarDot;
    public Transform camUpBorder;
    public Transform camDownBorder;
    public Vector3 mapCenter;
    public float scaleDown = 0.1f;
    public ParticleSystem mainPlayerDot;
    public Color playerColor = Color.blue;
    public Color enemyColor = Color.red;
    public Color allieColor = Color.green;
    [NonSerialized]
    public static Color tempColor;
    [NonSerialized]
    public static Vector3 tempVector3;
    public virtual void Awake() {
        singleTon = this;
        this.mapCenter = (this.camUpBorder.position + this.camDownBorder.position) / 2;
        // In game mode 199, unless setup1 is "Allie", the player and enemy colors swap.
        if (GlobalOption.gameMode == 199 && GlobalOption.setup1 != "Allie") {
            this.playerColor = Color.red;
            this.enemyColor = Color.blue;
        }
    }
    public virtual void CallRadarDot(Transform pos, int playerSide) {
        // Side 0 gets the player color, side 1 the enemy color, and any other value the ally
        // color.
        if (playerSide == 0) Radar.tempColor = this.playerColor; else if (playerSide == 1) Radar.tempColor = this.enemyColor; else Radar.tempColor = this.allieColor;
        // E.g. a point 50 right of the center and 200 ahead, with land length 10, gives (5, 0, 2).
        Radar.tempVector3 = (pos.position - this.mapCenter) * 0.1f;
        Radar.tempVector3.y = 0;
        Radar.tempVector3.z = Radar.tempVector3.z / GlobalOption.selectedLevel.levelLandLength;
        this.radarDot.Emit(Radar.tempVector3, Vector3.zero, 0.5f, 0.5f, Radar.tempColor);
    }
    public virtual void CallMainPlayerDot(Transform pos) {
        Radar.tempVector3 = (pos.position - this.mapCenter) * 0.1f;
        Radar.tempVector3.y = 0;
        Radar.tempVector3.z = Radar.tempVector3.z / GlobalOption.selectedLevel.levelLandLength;
        this.mainPlayerDot.Emit(Radar.tempVector3, Vector3.zero, 0.5f, 0.5f, Color.white);
    }
}
