/*
 * Each frame, restricts this camera to the screen area between two world-space markers, measured
 * through a source camera. The orthographic size is scaled to match. For example, on a 1000x800
 * screen with corners at (100,600) and (500,200), the rect is (0.1, 0.25, 0.4, 0.5) and the size
 * is fullSize*0.5.
 */
using UnityEngine;

/// <summary>
/// This script, when attached to a camera, will cause it to only render the specified space.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start () { mCam = camera; if (sourceCamera == null) sourceCamera = Camera.main; }

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
	
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
	
			float size = fullSize * rect.height;
	
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
