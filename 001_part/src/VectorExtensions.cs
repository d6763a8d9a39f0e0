using UnityEngine;

/// <summary>
/// A copy of a vector with one component changed, for assigning back to a property in one line.
/// </summary>
public static class VectorExtensions
{
	public static Vector3 ChangeY(this Vector3 vector, float y)
	{
		vector.y = y;
		return vector;
	}

	public static Vector4 ChangeX(this Vector4 vector, float x)
	{
		vector.x = x;
		return vector;
	}

	public static Vector4 ChangeY(this Vector4 vector, float y)
	{
		vector.y = y;
		return vector;
	}
}
