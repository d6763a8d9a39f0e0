/*
 * A virtual joystick. Pressing starts MainCamera following the player. Dragging moves a pad knob
 * 30 units from its rest point in the drag direction, and the running total is kept for other code
 * to read. Releasing or disabling snaps the knob back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerDragger : MonoBehaviour
{
    [System.NonSerialized]
	public static PlayerDragger singleTon;

    public bool dragging;

    public Vector2 totalDraggingDistance;

    public Transform dragPadTF;
    public Vector3 dragPadIntiPos;

    public virtual void Awake()
    {
    	singleTon = this;
    }

	public IEnumerator Start()
	{
		// In left-pad mode the control is mirrored by negating its local x.
		if (GlobalOption.leftPad)
		{
			var temp = transform.localPosition.x * -1;
			var tempVector3 = transform.localPosition;

			tempVector3.x = temp;

			transform.localPosition = tempVector3;
		}

		// The pad's rest position is read one frame later, so it holds the pad's position after
		// the first frame.
		yield return null;
		dragPadIntiPos = dragPadTF.localPosition;
	}

    public virtual void OnPress(bool ispress)
    {
        dragging = ispress;
        // Press and release both clear the total and put the knob back at rest.
        totalDraggingDistance = Vector2.zero;
        dragPadTF.localPosition = dragPadIntiPos;

        if (ispress) MainCamera.singleTon.StartFollowPlayer();
    }

    public virtual void OnDrag(Vector2 delta)
    {
        totalDraggingDistance += delta;

        // Only the direction counts: any drag puts the knob exactly 30 units out. A zero total
        // normalizes to zero and leaves the knob at rest.
        dragPadTF.localPosition = dragPadIntiPos + (Vector3)totalDraggingDistance.normalized * 30;
    }

    public virtual void OnDisable()
    {
        // Treats disabling as a release, so the pad does not stay stuck in a dragging state.
        OnPress(false);
    }
}
