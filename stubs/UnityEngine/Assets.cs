// Stand-in of the Unity engine's assets and rendering, audio, animation and physics components: plain holders of their
// values that draw, play and simulate nothing (Physics.OverlapSphere checks colliders by distance).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] data) { this.data = data; }
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public class Texture : Object
	{
		public int width, height, anisoLevel;
		public float mipMapBias;
		public TextureWrapMode wrapMode;
	}
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		public byte[] encoded = new byte[0];
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		/// <summary>
		/// Out-of-range coordinates are always clamped here, unlike Unity, which clamps or repeats
		/// them by the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		/// <summary>
		/// Does nothing here, unlike Unity, which copies pixels from the active render target into
		/// the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// The bytes are stored undecoded, so width, height and pixels stay as they were, and
		/// EncodeToPNG hands the same bytes back; Unity decodes the image and encodes the current
		/// pixels.
		/// </summary>
		public bool LoadImage(byte[] data) { encoded = data; return true; }
		public byte[] EncodeToPNG() { return encoded; }
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new shader, unlike Unity, which gives null for a name it does not find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public int renderQueue = 2000;
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// Only shader, colour, main texture and name are copied; Unity's copy takes every
		/// property.
		/// </summary>
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
		public Color GetColor(string property) { return property == "_Color" ? color : properties.TryGetValue(property, out var v) ? (Color)v : Color.clear; }
		public void SetFloat(string property, float value) { properties[property] = value; }
		public float GetFloat(string property) { return properties.TryGetValue(property, out var v) ? (float)v : 0f; }
		public void SetTexture(string property, Texture value) { if (property == "_MainTex") mainTexture = value; else properties[property] = value; }
	}

	public struct BoneWeight
	{
		public int boneIndex0;
		public float weight0;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
	}

	public class Font : Object
	{
		public Material material;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material sharedMaterial;
		public Material[] sharedMaterials = new Material[0];
		public Material material
		{
			get { return mat ?? (mat = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null)); }
			set { mat = value; sharedMaterial = value; }
		}
		public Material[] materials { get { return sharedMaterials.Length == 0 ? new[] { material } : sharedMaterials; } set { sharedMaterials = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
	}
	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
		public Mesh sharedMesh;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
	}

	public class LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
		public float orthographicSize = 5f, depth, aspect = 1f;
		public bool orthographic;
		public CameraClearFlags clearFlags;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
		public int pixelHeight { get { return (int)(Screen.height * rect.height); } }

		// No projection is drawn: the view is taken as an orthographic box of orthographicSize around the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var d = position - transform.position;
			float h = 2f * orthographicSize, w = h * pixelWidth / pixelHeight;
			return new Vector3(Vector3.Dot(d, transform.right) / w + 0.5f, Vector3.Dot(d, transform.up) / h + 0.5f, Vector3.Dot(d, transform.forward));
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = 2f * orthographicSize, w = h * pixelWidth / pixelHeight;
			return transform.position + transform.right * ((position.x - 0.5f) * w) + transform.up * ((position.y - 0.5f) * h) + transform.forward * position.z;
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z)); }
	}
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		/// <summary>
		/// The transform's position is returned whatever the point, unlike Unity, which gives the
		/// nearest point on the bounding box.
		/// </summary>
		public Vector3 ClosestPointOnBounds(Vector3 position) { return transform.position; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}
	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic, freezeRotation;
		public RigidbodyInterpolation interpolation;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			var d = transform.position - explosionPosition;
			// Distance is measured to the transform's position and the push is an impulse, unlike
			// Unity, which measures to the collider and uses ForceMode.Force by default.
			if (d.magnitude <= explosionRadius) AddForce(d.normalized * explosionForce * (1f - d.magnitude / Math.Max(explosionRadius, 1e-3f)), ForceMode.Impulse);
		}
		public float mass = 1f;
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Mass divides every mode here, unlike Unity, where Acceleration and VelocityChange ignore
		/// mass; velocity also changes at once rather than at the next physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.VelocityChange || mode == ForceMode.Impulse ? force / mass : force / mass * Time.deltaTime; }
		public Vector3 ClosestPointOnBounds(Vector3 position) { return transform.position; }
	}

	public static class Physics
	{
		/// <summary>The active colliders whose centre lies within the radius.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return OverlapSphere(position, radius).Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).ToArray();
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1f, weight;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 1f; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public string playing;
		/// <summary>
		/// An unknown name creates a state here, unlike Unity, which returns null.
		/// </summary>
		public AnimationState this[string name] { get { return states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name }; } }
		public bool isPlaying { get { return playing != null; } }
		public bool Play() { playing = clip != null ? clip.name : ""; return true; }
		public bool Play(string name) { playing = name; return true; }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public bool Play(PlayMode mode) { return Play(); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public void Sample() { }
		public void Rewind() { foreach (var s in states.Values) s.time = 0f; }
		/// <summary>
		/// A clip asked for while another plays is dropped, unlike Unity, which queues it to start
		/// when the current one ends.
		/// </summary>
		public void PlayQueued(string name) { if (playing == null) Play(name); }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		/// <summary>Linear between the keys.</summary>
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					var a = keys[i - 1]; var b = keys[i];
					return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
				}
			return keys[keys.Length - 1].value;
		}
	}

	public class Gradient
	{
		public Color Evaluate(float time) { return Color.white; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>Every clip this source has been told to play, in order.</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false when a non-looping
		/// clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; if (clip != null) played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { if (c != null) played.Add(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
	}

	public class ParticleSystem : Component
	{
		public bool loop = true, playOnAwake = true, isPlaying, isStopped = true;
		public float startSize = 1f, startLifetime = 1f, playbackSpeed = 1f, duration = 1f;
		public Color startColor = Color.white;
		public int particleCount;
		public void Play() { isPlaying = true; isStopped = false; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { isPlaying = false; isStopped = true; }
		public void Stop(bool withChildren) { Stop(); }
		public void Clear() { particleCount = 0; }
		public void Emit(int count) { particleCount += count; }
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { particleCount++; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
		public void Emit() { }
		public void Emit(int count) { }
	}

	public class GUIElement : Behaviour
	{
		public Rect pixelInset;
		public Rect GetScreenRect() { return pixelInset; }
	}
	public class GUIText : GUIElement
	{
		public string text = "";
		public Material material;
	}
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color;
	}

	public class AssetBundle : Object
	{
		/// <summary>
		/// The bytes are ignored and an empty bundle is ready at once, unlike Unity, which loads
		/// the bundle from them.
		/// </summary>
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) { return new AssetBundleCreateRequest { assetBundle = new AssetBundle(), isDone = true }; }
	}
	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle;
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
		public static string TextField(Rect position, string text) { return text; }
	}

	public class NavMeshAgent : MonoBehaviour
	{
		public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance, radius = 0.5f, baseOffset;
		public bool updateRotation = true, updatePosition = true;
		public int avoidancePriority = 50;
		bool hasPath;
		Vector3 target;
		/// <summary>Setting a destination starts the walk toward it.</summary>
		public Vector3 destination { get { return target; } set { target = value; hasPath = true; } }
		public void ResetPath() { hasPath = false; }

		/// <summary>Moves toward the destination at its speed, stopping within the stopping distance.</summary>
		void Update()
		{
			if (!hasPath) return;
			var pos = transform.position;
			var to = target - pos;
			if (to.magnitude <= Math.Max(stoppingDistance, 0.001f)) return;
			// Moves in a straight line at full speed and turns at once, unlike Unity's agent,
			// which paths around the navigation mesh with acceleration and angular speed.
			if (updatePosition) transform.position = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
			if (updateRotation) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
		}
	}

	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
