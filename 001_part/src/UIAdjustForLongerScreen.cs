/*
 * Once at start, moves the local Y position (or Z when moveZ is set) by maxAdjust times the shared
 * screen factor, then removes only this component.
 */
using System;
using Random=UnityEngine.Random;
using Object=UnityEngine.Object;

[Serializable]
public class UIAdjustForLongerScreen : UnityEngine.MonoBehaviour
{
	public float maxAdjust;

	public bool moveZ;

	public UIAdjustForLongerScreen ()
	{
		// For example, a factor of 0.5 with this default shifts the position by 100 units.
		maxAdjust = 200;
	}

	public virtual void Start ()
	{
		if (moveZ) 
		{
			float z = transform.localPosition.z + maxAdjust * StaticUIManager.uiAdjustForLongerScreen;
			UnityEngine.Vector3 vector = transform.localPosition;
			vector.z = z;
			UnityEngine.Vector3 localPosition = vector;
			transform.localPosition = localPosition;
		}
		else
		{
			float y = transform.localPosition.y + maxAdjust * StaticUIManager.uiAdjustForLongerScreen;
			UnityEngine.Vector3 vector2 = transform.localPosition;
			vector2.y = y;
			UnityEngine.Vector3 localPosition2 = vector2;
			transform.localPosition = localPosition2;
		}
		
		// Only the component goes; the moved object keeps its new position.
		Object.Destroy(this);
	}

	public virtual void Main ()
	{
	}

}
