// Stand-in of the Unity player loop (not part of Unity's API): the host's entry points that run frames,
// reset the scene and spawn a scene object, and the object bookkeeping behind GameObject and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Simulated seconds that one frame lasts.</summary>
		public const float FrameTime = 0.05f;

		class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public Coroutine handle;
			public object waitFor;
			public float waitUntil = -1f;
			public int steppedFrame;
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<string> levels = new List<string>();
		static string pendingLevel;
		internal static AsyncOperation pendingLoad;

		/// <summary>Runs one frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, then the frame's destroys and level load.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += FrameTime;
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;

			var starting = toStart.ToList();
			toStart.Clear();
			foreach (var b in starting)
				if (!b.destroyed && !b.started && b.enabledValue && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Message(b, "Start");
				}
			// FixedUpdate runs exactly once per frame here, on the same delta as Update, unlike
			// Unity, which runs it on its own fixed step zero, one or several times per frame.
			EachBehaviour(b => Message(b, "FixedUpdate"));
			EachBehaviour(b => Message(b, "Update"));
			foreach (var inv in invocations.ToList())
			{
				if (inv.at > Time.time || !invocations.Contains(inv)) continue;
				invocations.Remove(inv);
				if (!inv.owner.destroyed && inv.owner.gameObject.activeInHierarchy) CallMessage(inv.owner, inv.method, null, false);
			}
			foreach (var r in routines.ToList())
				if (!r.handle.done && r.steppedFrame < Time.frameCount && Ready(r)) Step(r);
			routines.RemoveAll(r => r.handle.done);
			EachBehaviour(b => Message(b, "LateUpdate"));

			foreach (var d in doomed.ToList())
				if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel != null) LoadPendingLevel();
			Input.keysDown.Clear(); Input.buttonsDown.Clear(); Input.buttonsUp.Clear();
		}

		/// <summary>Runs frames until the condition holds or the frame limit passes; tells whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 2000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		/// <summary>Forgets every object, routine and timer and restarts the clock; PlayerPrefs stay.</summary>
		public static void Reset()
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear(); kept.Clear(); routines.Clear(); invocations.Clear(); doomed.Clear(); toStart.Clear(); levels.Clear();
			Resources.assets.Clear();
			pendingLevel = null; pendingLoad = null;
			Application.loadedLevelName = ""; Application.loadedLevel = 0;
			Time.frameCount = 0; Time.time = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			Random.seed = 0;
		}

		/// <summary>
		/// Does what loading a scene does for one object: a GameObject with T, whose null public fields of an engine or
		/// NGUI type get blank objects, whose null fields of a project type get the scene's object of that type, and whose
		/// null public arrays and lists become empty; then, unless the scene holds it inactive, Awake and OnEnable run.
		/// </summary>
		public static T Spawn<T>(bool active = true) where T : Component { return Make<T>(false, active); }

		/// <summary>
		/// A prefab, as a scene's inspector holds one: a GameObject with T, outside the scene (no messages, not found),
		/// with blank objects and empty arrays in its null public fields as Spawn gives; its Instantiate copies are live.
		/// </summary>
		public static T Prefab<T>() where T : Component { return Make<T>(true, true); }

		static T Make<T>(bool asset, bool active) where T : Component
		{
			var go = new GameObject(typeof(T).Name);
			go.activeSelfValue = false;
			if (asset) { go.isAsset = true; objects.Remove(go); }
			var main = go.AddComponent<T>();
			foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(main) != null || !IsSerialized(f)) continue;
				var t = f.FieldType;
				object value = null;
				if (t.IsArray) value = System.Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
				else if (t.Assembly == typeof(Engine).Assembly && !t.IsAbstract)
				{
					if (t == typeof(GameObject)) value = Child(go, f.Name);
					else if (t == typeof(Transform)) value = Child(go, f.Name).transform;
					else if (typeof(Component).IsAssignableFrom(t)) value = Child(go, f.Name).AddComponent(t);
					else if (t.GetConstructor(Type.EmptyTypes) != null) value = Activator.CreateInstance(t);
				}
				else if (!asset && typeof(Component).IsAssignableFrom(t))
					value = Object.FindObjectOfType(t);
				if (value != null) f.SetValue(main, value);
			}
			go.SetActive(active);
			return main;
		}

		static GameObject Child(GameObject parent, string name)
		{
			var child = new GameObject(name);
			child.transform.parentValue = parent.transform;
			parent.transform.children.Add(child.transform);
			return child;
		}

		// ---- object bookkeeping ----

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Walk(GameObject root, bool includeInactive, Action<GameObject> action)
		{
			if (root.destroyed || (!includeInactive && !root.activeInHierarchy)) return;
			action(root);
			foreach (var c in root.transform.children.ToList()) Walk(c.gameObject, includeInactive, action);
		}

		static List<GameObject> Subtree(GameObject root)
		{
			var list = new List<GameObject>();
			Walk(root, true, list.Add);
			return list;
		}

		static void EachBehaviour(Action<MonoBehaviour> action)
		{
			foreach (var go in objects.ToList())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.components.ToList())
					if (c is MonoBehaviour b && !b.destroyed && b.enabledValue && b.started && go.activeInHierarchy) action(b);
			}
		}

		internal static IEnumerable<Object> LiveObjects(Type type, bool includeInactive)
		{
			foreach (var go in objects.ToList())
			{
				if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.components.ToList())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var go in objects)
					if (!go.destroyed && go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy)
					{
						var t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return objects.FirstOrDefault(go => !go.destroyed && go.name == name && go.activeInHierarchy);
		}

		internal static void Keep(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) kept.Add(go.transform.root.gameObject);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = go;
			go.components.Add(c);
			if (c is MonoBehaviour b && go.activeInHierarchy) Activate(b);
			return c;
		}

		static void Activate(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
			if (b.enabledValue && !b.destroyed) { Message(b, "OnEnable"); if (!b.started) toStart.Add(b); }
		}

		static void Deactivate(MonoBehaviour b)
		{
			if (b.enabledValue) Message(b, "OnDisable");
			StopCoroutines(b, null);
		}

		/// <summary>Applies a change to a subtree and sends the activation messages of the objects whose state it changed.</summary>
		static void ChangeActivation(GameObject root, Action change)
		{
			var tree = Subtree(root);
			var before = tree.Select(g => g.activeInHierarchy).ToList();
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (now == before[i] || tree[i].destroyed) continue;
				foreach (var c in tree[i].components.ToList())
					if (c is MonoBehaviour b && !b.destroyed) { if (now) Activate(b); else Deactivate(b); }
			}
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfValue != value) ChangeActivation(go, () => go.activeSelfValue = value);
		}

		internal static void ParentChanged(Transform t, bool wasActive)
		{
			if (t.gameObject.activeInHierarchy != wasActive) ChangeActivation(t.gameObject, () => { });
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledValue == value) return;
			b.enabledValue = value;
			if (b is MonoBehaviour m && b.gameObject.activeInHierarchy)
			{
				if (!value) Message(m, "OnDisable");
				else if (!m.awoken) Activate(m);
				else { Message(m, "OnEnable"); if (!m.started) toStart.Add(m); }
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null)) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go)
			{
				var tree = Subtree(go);
				foreach (var g in tree)
					foreach (var c in g.components.ToList()) EndComponent(c, g.activeInHierarchy);
				foreach (var g in tree) { g.destroyed = true; objects.Remove(g); kept.Remove(g); }
				if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
			}
			else if (obj is Transform tr) DestroyNow(tr.gameObject);
			else if (obj is Component c)
			{
				EndComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void EndComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour b)
			{
				if (active && b.enabledValue) Message(b, "OnDisable");
				if (b.awoken) Message(b, "OnDestroy");
				StopCoroutines(b, null);
				CancelInvoke(b, null);
			}
			c.destroyed = true;
		}

		// ---- levels ----

		internal static void LoadLevel(string name) { pendingLevel = name; }
		/// <summary>
		/// An index past the levels loaded so far gives the index as text, for example 3 gives "3".
		/// </summary>
		internal static string LevelName(int index) { return index < levels.Count ? levels[index] : index.ToString(); }

		static void LoadPendingLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (var go in objects.ToList())
				if (!go.destroyed && go.transform.parent == null && !kept.Contains(go)) DestroyNow(go);
			if (!levels.Contains(name)) levels.Add(name);
			Application.loadedLevelName = name;
			// The index is the position at which this run first loaded the name, for example 0 for
			// the first level loaded after Reset, unlike Unity, where loadedLevel is the scene's
			// index in the build settings.
			Application.loadedLevel = levels.IndexOf(name);
			Time.timeSinceLevelLoad = 0f;
			if (pendingLoad != null) { pendingLoad.isDone = true; pendingLoad = null; }
			foreach (var go in objects.ToList())
				foreach (var c in go.components.ToList())
					if (c is MonoBehaviour b && !b.destroyed && go.activeInHierarchy) CallMessage(b, "OnLevelWasLoaded", Application.loadedLevel, false);
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			string key = type.FullName + ":" + name + ":" + withArgument;
			if (methods.TryGetValue(key, out var found)) return found;
			for (var t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToList();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0)) ?? candidates.FirstOrDefault();
			}
			return methods[key] = found;
		}

		/// <summary>Calls a message by name on one behaviour; an IEnumerator result runs as a coroutine unless the caller wants it.</summary>
		internal static object CallMessage(MonoBehaviour b, string name, object arg, bool returnRoutine)
		{
			var m = FindMethod(b.GetType(), name, arg != null);
			if (m == null) return null;
			object result;
			try
			{
				var ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				result = m.Invoke(b, args);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			catch (ArgumentException e) { Debug.LogException(e); return null; }
			if (!returnRoutine && result is IEnumerator routine) StartCoroutine(b, routine, name);
			return result;
		}

		static void Message(MonoBehaviour b, string name) { CallMessage(b, name, null, false); }

		internal static bool Send(GameObject go, string name, object arg)
		{
			bool any = false;
			foreach (var c in go.components.ToList())
				if (c is MonoBehaviour b && !b.destroyed && FindMethod(b.GetType(), name, arg != null) != null)
				{
					any = true;
					CallMessage(b, name, arg, false);
				}
			return any;
		}

		internal static void Invoke(MonoBehaviour b, string name, float time)
		{
			invocations.Add(new Invocation { owner = b, method = name, at = Time.time + time });
		}
		internal static void CancelInvoke(MonoBehaviour b, string name) { invocations.RemoveAll(i => i.owner == b && (name == null || i.method == name)); }
		internal static bool IsInvoking(MonoBehaviour b, string name) { return invocations.Any(i => i.owner == b && (name == null || i.method == name)); }

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var r = new Routine { owner = owner, handle = new Coroutine { routine = routine, methodName = name, owner = owner } };
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		static bool Ready(Routine r)
		{
			if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) return false;
			if (r.waitUntil >= 0f) return Time.time >= r.waitUntil;
			if (r.waitFor is Coroutine c) return c.done;
			if (r.waitFor is AsyncOperation op) return op.isDone;
			return true;
		}

		static void Step(Routine r)
		{
			r.steppedFrame = Time.frameCount;
			r.waitFor = null;
			r.waitUntil = -1f;
			while (r.stack.Count > 0)
			{
				var top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); r.stack.Clear(); break; }
				if (!more) { r.stack.Pop(); continue; }
				var y = top.Current;
				if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) r.waitUntil = Time.time + w.seconds;
				else r.waitFor = y;
				return;
			}
			r.handle.done = true;
		}

		internal static void StopCoroutines(MonoBehaviour b, object which)
		{
			foreach (var r in routines)
				if (r.owner == b && (which == null || r.handle.routine == which || (which is string s && r.handle.methodName == s)))
					r.handle.done = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is Component comp)
			{
				var go = (GameObject)Clone(comp.gameObject, position, rotation);
				return go.components[comp.gameObject.components.IndexOf(comp)];
			}
			if (!(original is GameObject src)) return original.CloneAsset();

			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(src, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position ?? src.transform.position;
			copy.transform.localRotation = rotation ?? src.transform.rotation;
			foreach (var g in Subtree(copy))
				if (g.activeInHierarchy)
					foreach (var c in g.components.ToList())
						if (c is MonoBehaviour b && !b.destroyed) Activate(b);
			return copy;
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			dst.activeSelfValue = src.activeSelfValue;
			var t = dst.transform;
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			map[src] = dst; map[src.transform] = t;
			foreach (var c in src.components.Skip(1))
			{
				if (c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = dst;
				dst.components.Add(n);
				map[c] = n;
			}
			foreach (var child in src.transform.children)
			{
				var cc = CopyTree(child.gameObject, map);
				cc.transform.parentValue = t;
				t.children.Add(cc.transform);
			}
			return dst;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabledValue = fb.enabledValue;
			for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f) && Serializable(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		/// <summary>Fields Unity's serializer keeps: the public ones and [SerializeField] ones (every field of the engine's own stand-ins).</summary>
		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(CompilerGeneratedAttribute), false)) return false;
			return f.IsPublic || f.DeclaringType.Assembly == typeof(Engine).Assembly || f.IsDefined(typeof(SerializeField), false);
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Engine).Assembly && t.IsValueType) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is System.Array a)
			{
				var na = System.Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return na;
			}
			if (v is IList list)
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in list) nl.Add(CopyValue(e, map, depth));
				return nl;
			}
			if (v.GetType().IsValueType || depth > 7) return v;
			var copy = Activator.CreateInstance(v.GetType(), true);
			foreach (var f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (IsSerialized(f) && Serializable(f.FieldType)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
			return copy;
		}
	}
}
