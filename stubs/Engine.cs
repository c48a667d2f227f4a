// Stand-in for the Unity engine's core (UnityEngine): objects, the scene hierarchy, the life of
// MonoBehaviours, coroutines and the frame loop that the host drives. Unity itself is not here;
// this is a plain replacement with only what the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public abstract class PropertyAttribute : Attribute { }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		// Unity's null: a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			if (dead(a)) return dead(b);
			return !dead(b) && ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !dead(o); }

		public static T Instantiate<T>(T original) where T : Object { return Cloner.Instantiate(original); }

		public static void Destroy(Object obj, float t = 0f) { EngineHost.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool keep;
		[NonSerialized] bool _active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			EngineHost.objects.Add(this);
			foreach (var t in components)
				if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		internal void attach(Component c) { c.go = this; comps.Add(c); }

		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get { return _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// Deactivating an object calls no OnDisable here, unlike Unity, which sends OnDisable
			// to each enabled script that goes inactive; only activation sends messages.
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (!was && activeInHierarchy) EngineHost.Activate(this);
		}

		public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			attach(c);
			// Unity runs Awake on an added component at once, but here a component added while a
			// scene is being built gets Awake only after the builder returns.
			if (!EngineHost.building && activeInHierarchy) EngineHost.Awaken(c);
			return c;
		}

		public void SendMessage(string methodName)
		{
			// SendMessage here silently skips a method that no component has, unlike Unity's
			// default, which logs an error when there is no receiver.
			foreach (var c in comps.OfType<MonoBehaviour>().ToArray())
				EngineHost.Call(c, methodName);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			// Turning a script off calls no OnDisable here, unlike Unity.
			set
			{
				bool was = _enabled;
				_enabled = value;
				var mb = this as MonoBehaviour;
				if (value && !was && mb != null && mb.awoken && go.activeInHierarchy) EngineHost.Call(mb, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine };
			co.step();
			if (!co.done) EngineHost.coroutines.Add(co);
			return co;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, endOfFrame;
		internal float resumeAt;
		internal int lastFrame;

		internal void step()
		{
			lastFrame = Time.frameCount;
			endOfFrame = false;
			resumeAt = 0;
			try
			{
				if (!routine.MoveNext()) { done = true; return; }
			}
			catch (Exception e) { EngineHost.Report(e); done = true; return; }
			var wait = routine.Current;
			if (wait is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)wait).seconds;
			endOfFrame = wait is WaitForEndOfFrame;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
	}

	/// <summary>
	/// What the host (the program that plays Unity's part) calls: scenes to build, frames to run.
	/// </summary>
	public static class EngineHost
	{
		public const float FrameTime = 1f / 30f;

		/// <summary>Builds a scene's objects in code, by scene name.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static bool building;
		internal static string pendingScene, activeScene = "";
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Console.Error.WriteLine(e);
		}

		internal static void Call(MonoBehaviour b, string method)
		{
			var t = b.GetType();
			string key = t.FullName + ":" + method;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (var s = t; m == null && s != null && s != typeof(Object); s = s.BaseType)
					m = s.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			if (m == null) return;
			try { m.Invoke(b, null); }
			catch (Exception e) { Report(e); }
		}

		/// <summary>Every live object, parents before children, in the scene's order.</summary>
		public static IEnumerable<GameObject> Hierarchy()
		{
			var list = new List<GameObject>();
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null) walk(go.transform, list);
			return list;
		}

		static void walk(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (var c in t.children.ToArray()) walk(c, list);
		}

		static IEnumerable<MonoBehaviour> live(IEnumerable<GameObject> gos)
		{
			return gos.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<MonoBehaviour>().ToArray())
				.Where(b => !b.destroyed && b.enabled && b.go.activeInHierarchy);
		}

		internal static void Awaken(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void Activate(GameObject root)
		{
			if (building) return;
			var list = new List<GameObject>();
			walk(root.transform, list);
			foreach (var go in list)
			{
				if (!go.activeInHierarchy) continue;
				foreach (var b in go.comps.OfType<MonoBehaviour>().ToArray())
				{
					if (!b.awoken) Awaken(b);
					else if (b.enabled) Call(b, "OnEnable");
				}
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		/// <summary>
		/// Destruction here calls neither OnDisable nor OnDestroy on the scripts it removes, unlike
		/// Unity.
		/// </summary>
		static void destroyNow(Object obj)
		{
			if (obj.destroyed) return;
			var go = obj as GameObject;
			if (go == null)
			{
				var c = (Component)obj;
				c.destroyed = true;
				c.go.comps.Remove(c);
				return;
			}
			foreach (var child in go.transform.children.ToArray()) destroyNow(child.gameObject);
			go.transform.setParent(null);
			foreach (var c in go.comps) c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>Loads a scene at once: the old scene's objects go, the builder makes the new ones, then they wake.</summary>
		internal static void LoadNow(string name)
		{
			pendingScene = null;
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) destroyNow(go);
			coroutines.RemoveAll(c => c.owner.destroyed);
			activeScene = name;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (var go in Hierarchy().ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.comps.ToArray()) if (!c.destroyed && go.activeInHierarchy) Awaken(c);
		}

		/// <summary>One frame: Start, Update, coroutines, end of frame, destruction, then a pending scene load.</summary>
		public static void Frame(float dt = FrameTime)
		{
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var b in live(Hierarchy()).ToArray())
				if (!b.started && !b.destroyed && b.enabled && b.go.activeInHierarchy) { b.started = true; Call(b, "Start"); }
			foreach (var b in live(Hierarchy()).ToArray())
				if (b.started && !b.destroyed && b.enabled && b.go.activeInHierarchy) Call(b, "Update");
			runCoroutines(false);
			runCoroutines(true);
			foreach (var d in doomed.ToArray())
				if (d.Value <= Time.time) { doomed.Remove(d); destroyNow(d.Key); }
			Input.endFrame();
			if (pendingScene != null) LoadNow(pendingScene);
		}

		static void runCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) co.done = true;
				else if (co.endOfFrame == endOfFrame && (endOfFrame || co.lastFrame != Time.frameCount) && co.resumeAt <= Time.time) co.step();
				if (co.done) coroutines.Remove(co);
			}
		}

		/// <summary>Runs frames until the given seconds of real (unscaled) time have passed.</summary>
		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 0.0001f; t += FrameTime) Frame();
		}

		/// <summary>Opens the first scene, as Unity does when the build starts.</summary>
		public static void Start(string firstScene)
		{
			LoadNow(firstScene);
			Frame();
		}

		/// <summary>Ends the program's play as Unity quits: PlayerPrefs are written.</summary>
		public static void Quit() { PlayerPrefs.Save(); }

		/// <summary>Destroys every object, those kept across scenes too, and clears the input: a new start.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToArray()) if (go.transform.parent == null) destroyNow(go);
			coroutines.Clear();
			doomed.Clear();
			pendingScene = null;
			Time.timeScale = 1f;
			Input.reset();
		}
	}

	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static T Instantiate<T>(T original) where T : Object
		{
			var src = original as GameObject ?? ((Component)(object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var clone = cloneTree(src, null, map);
			foreach (var pair in map)
				if (pair.Key is Component) copyFields(pair.Key, pair.Value, map);
			clone.name = src.name + "(Clone)";
			clone.transform.localPosition = src.transform.position;
			if (clone.activeInHierarchy) EngineHost.Activate(clone);
			return (T)map[original];
		}

		static GameObject cloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.comps.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.attach(n);
				map[c] = n;
			}
			go.transform.setParent(parent);
			if (!src.activeSelf) go.SetActive(false);
			foreach (var child in src.transform.children) cloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static bool serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && serializable(t.GetGenericArguments()[0]);
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
		}

		// The fields Unity would serialize: all of the engine's own, and of the game's the public or
		// [SerializeField] ones of a serializable type.
		static FieldInfo[] fields(Type type)
		{
			FieldInfo[] list;
			if (fieldCache.TryGetValue(type, out list)) return list;
			var result = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized) continue;
					bool engine = (t.Namespace ?? "").StartsWith("UnityEngine");
					if (engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && serializable(f.FieldType))
						result.Add(f);
				}
			return fieldCache[type] = result.ToArray();
		}

		static void copyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (var f in fields(src.GetType())) f.SetValue(dst, remap(f.GetValue(src), map));
		}

		static object remap(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			var o = v as Object;
			if (!ReferenceEquals(o, null)) { Object n; return map.TryGetValue(o, out n) ? n : o; }
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			var d = v as Delegate;
			if (d != null)
			{
				var target = d.Target as Object;
				Object n;
				return !ReferenceEquals(target, null) && map.TryGetValue(target, out n) ? Delegate.CreateDelegate(t, n, d.Method) : d;
			}
			var a = v as Array;
			if (a != null)
			{
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(remap(a.GetValue(i), map), i);
				return copy;
			}
			var list = v as IList;
			if (list != null)
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (var e in list) copy.Add(remap(e, map));
				return copy;
			}
			if (!t.IsSerializable) return v;
			var clone = t.IsValueType ? v : FormatterServices.GetUninitializedObject(t);
			copyFields(v, clone, map);
			return clone;
		}
	}
}
