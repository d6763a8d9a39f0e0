/*
 * Keeps a dragged object's horizontal edges from entering the camera's view by comparing corner
 * markers on the object with corner markers on the camera, then shifting the object along X.
 */
using UnityEngine;

public class zhanBzhanLIsClick : MonoBehaviour {

    public GameObject drabGameObj;
    public Camera cam;

    public Transform GameObject_buttonRigh;
    public Transform GameObject_topLeft;

    public Transform camera_buttonRigh;
    public Transform camera_topLeft;

    public void LateUpdate()
    {
        float gameObjX = GameObject_topLeft.position.x;
        float cameraObjX = camera_topLeft.position.x;

        // The object's left edge has moved inside the view, e.g. its marker at 2 and the camera
        // marker at 0, so the object shifts left by 2.
        if (gameObjX > cameraObjX)
        {
            float newX = drabGameObj.transform.position.x - (gameObjX - cameraObjX);
            Vector3 drabTrasPosition = drabGameObj.transform.position;
            drabTrasPosition.x = newX;
            drabGameObj.transform.position = drabTrasPosition;
        }

        float gameObjX2 = GameObject_buttonRigh.position.x;
        float cameraObjX2 = camera_buttonRigh.position.x;
    
        // Mirror case for the right edge, which shifts the object right by the gap.
        if (gameObjX2 < cameraObjX2)
        {

            float newX = drabGameObj.transform.position.x + (cameraObjX2 - gameObjX2);
            Vector3 drabTrasPosition = drabGameObj.transform.position;
            drabTrasPosition.x = newX;
            drabGameObj.transform.position = drabTrasPosition;
        }

    }

}
