// Stand-in of Unity's standard image effects (ImageEffectBase, ImageEffects, FastBloom, NoiseEffect): camera
// components that hold their settings and draw nothing.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material mMaterial;

	protected Material material { get { return mMaterial ?? (mMaterial = new Material(shader)); } }
}

public static class ImageEffects
{
	/// <summary>Draws nothing: there is no screen.</summary>
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius) { }
}

public class FastBloom : MonoBehaviour
{
	public float intensity = 0.75f;
}

public class NoiseEffect : MonoBehaviour { }
