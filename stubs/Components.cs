// Stand-in for Unity's built-in components and services (UnityEngine): camera, input, 2D colliders,
// sprites, text, animation, audio, PlayerPrefs, Resources, JsonUtility, Application, Debug. There is
// no renderer and no sound device: a clip that plays prints its name, a screenshot is a blank PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public struct Touch
	{
		public int fingerId;
	}

	/// <summary>Mouse, keys and touches, as the host feeds them frame by frame.</summary>
	public static class Input
	{
		static bool held, down, up;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return 0; } }

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index"); }

		/// <summary>Host: the mouse at a screen point, pressed or not, for the next frame.</summary>
		public static void SetMouse(Vector3 screenPosition, bool pressed)
		{
			mousePosition = screenPosition;
			down = pressed && !held;
			up = !pressed && held;
			held = pressed;
		}

		/// <summary>Host: a key held down or let go.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed) keys.Add(key); else keys.Remove(key);
		}

		internal static void endFrame() { down = up = false; }
		internal static void reset() { held = down = up = false; keys.Clear(); }
	}

	public static class Screen
	{
		public static int width = 750;
		public static int height = 1334;
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		public static Camera main
		{
			get { return EngineHost.Hierarchy().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var p = transform.position;
			return new Vector3(p.x + (v.x * 2 - 1) * halfWidth, p.y + (v.y * 2 - 1) * orthographicSize, p.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var p = transform.position;
			return new Vector3(((w.x - p.x) / halfWidth + 1) / 2 * Screen.width, ((w.y - p.y) / orthographicSize + 1) / 2 * Screen.height, w.z - p.z);
		}
	}

	public class Collider2D : Behaviour
	{
		internal virtual bool contains(Vector2 point) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal override bool contains(Vector2 point)
		{
			var s = transform.lossyScale;
			var center = transform.position + Vector3.Scale(offset, s);
			return new Bounds(center, Vector3.Scale(size, s)).Contains(point);
		}
	}

	public static class Physics2D
	{
		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return EngineHost.Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>())
				.Where(c => c.enabled && c.contains(point)).ToArray();
		}
	}

	/// <summary>An image asset: only its name, which the host prints.</summary>
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		/// <summary>Every sprite here is one unit square before scaling.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class CanvasGroup : Component
	{
		public bool blocksRaycasts = true;
	}

	public class Animation : Behaviour { }

	/// <summary>Plays states by name; a state's animation events, as the host registered them, go to the object's scripts.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, List<string>> events = new Dictionary<string, List<string>>();
		public string state { get; private set; }

		/// <summary>Host: a clip event of that state calling the named method.</summary>
		public void AddEvent(string stateName, string functionName)
		{
			if (!events.ContainsKey(stateName)) events[stateName] = new List<string>();
			events[stateName].Add(functionName);
		}

		public void Play(string stateName) { Play(stateName, 0, 0f); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			List<string> list;
			if (enabled && gameObject.activeInHierarchy && events.TryGetValue(stateName, out list))
				foreach (var f in list) SendMessage(f);
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>The sound device's stand-in: a clip that plays prints its name, unless muted.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public bool isPlaying { get; private set; }

		static void print(AudioClip c, bool muted)
		{
			if (c != null && !muted) Console.WriteLine("[sound] " + c.name);
		}

		public void Play()
		{
			isPlaying = clip != null;
			print(clip, mute);
		}

		public void PlayOneShot(AudioClip c) { print(c, mute); }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		/// <summary>A text asset from the Resources folder beside the program; the stored file's last extension is left out of the path.</summary>
		public static Object Load(string path, Type type)
		{
			string full = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.Combine(dir, Path.GetFileNameWithoutExtension(f)) == full);
			return file == null ? null : new TextAsset(File.ReadAllText(file));
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string identifier = "com.example.hexblock";
		public static string dataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");

		/// <summary>Where PlayerPrefs are kept: the GAME_DATA_DIR setting, else a folder in the user's local data.</summary>
		public static string persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "hexblock");

		/// <summary>There is no renderer: the capture is a blank 1x1 PNG.</summary>
		public static void CaptureScreenshot(string filename)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(filename));
			File.WriteAllBytes(filename, Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
		}
	}

	/// <summary>Saved settings, in a file under Application.persistentDataPath; written by Save and when the program ends.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, object> all
		{
			get
			{
				if (prefs == null)
				{
					prefs = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
					AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return all.TryGetValue(key, out v) && (v is int || v is long) ? Convert.ToInt32(v) : defaultValue;
		}

		public static void SetInt(string key, int value) { all[key] = value; }

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return all.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value) { all[key] = value; }

		public static void DeleteAll() { all.Clear(); }

		public static void Save()
		{
			if (prefs == null) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonConvert.SerializeObject(prefs));
		}
	}
}
