/*
 * Tells taps from drags on the battlefield input surface, and gives a decaying scroll delta for
 * other code to read. OnPress and OnDrag track the total vertical drag against a threshold of
 * Screen.height / 50, which is integer division, so 1080 gives 21. A release that stays a tap
 * turns the screen point into a world point and sends it to GameControler.TapReceive.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class CameraDragger : MonoBehaviour
{
    [System.NonSerialized]
    public static CameraDragger singleTon;

    public bool dragging;
    public bool dragStop;
    public float totalDraggingDistance;
    public float deltaDraggingDistance;
    public bool thisIsATapControl;

    public Camera mainCamera;
    
    public Vector3 playerMoveToThere;

    public virtual void Awake()
    {
        singleTon = this;
    }

    public void Update()
    {
        // While held, OnDrag clears dragStop, and Update sets it again on the next frame. If no
        // OnDrag arrives before the frame after that, the delta is zeroed, so a finger held still
        // stops scrolling.
        if (dragging)
        {
            if (!dragStop) dragStop = true;
            else deltaDraggingDistance = 0;
        }
        else
        {
            // After release the delta eases toward 0 at a rate of deltaTime * 5 and snaps to 0
            // below 0.5, which gives a short inertia.
            deltaDraggingDistance = Mathf.Lerp(deltaDraggingDistance, 0, Time.deltaTime * 5);
            if (Mathf.Abs(deltaDraggingDistance) < 0.5f) deltaDraggingDistance = 0;
        }
    }

    int i;

    Vector3 tempVector3;

    public void OnPress(bool ispress)
    {
        dragging = ispress;
        // A release counts as a tap if the press never became a drag or the total vertical travel
        // stayed under the threshold.
        if (ispress) thisIsATapControl = true;
        else if (thisIsATapControl || !(Mathf.Abs(totalDraggingDistance) >= Screen.height / 50))
        {


            Vector2 touchPosition = new Vector2();
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                // On mobile it takes the last touch whose phase is Ended; if none matches, the
                // position stays at (0,0).
                for (i = 0; i < Input.touches.Length; i++)
                    if (Input.touches[i].phase == TouchPhase.Ended)
                        touchPosition = Input.touches[i].position;
            }
            else
                touchPosition = Input.mousePosition;

            tempVector3 = mainCamera.ScreenToWorldPoint(touchPosition);

            GameControler.singleTon.TapReceive( tempVector3 );
        }
        // Reset on both press and release, so each gesture measures its own travel.
        totalDraggingDistance = 0;
    }

    public void OnDrag(Vector2 delta)
    {
        totalDraggingDistance += delta.y;
        // Once travel passes the threshold, the press is a drag for the rest of the gesture,
        // because thisIsATapControl stays false and every later delta is used.
        if (Mathf.Abs(totalDraggingDistance) > Screen.height / 50 || !thisIsATapControl)
        {
            deltaDraggingDistance = delta.y;
            dragStop = false;
            thisIsATapControl = false;
        }
    }

    public void OnClick()
    {
        GameManager.singleTon.ClickEnemy();
    }
}
