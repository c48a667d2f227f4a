// The example host: it does what Unity would do for the game. It opens the first scene, runs the
// frames, turns typed commands into presses, drags and keys, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	/// <summary>Arguments: the platform (Android, or IPhonePlayer) and a seed for a repeatable run.</summary>
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[0]) : RuntimePlatform.Android,
			args.Length > 1 ? int.Parse(args[1]) : (int?)null);
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
		EngineHost.Quit();
	}

	/// <summary>Opens the first scene of the build, loadingScene, and lets the game move on from there.</summary>
	public static void Start(RuntimePlatform platform, int? seed)
	{
		Application.platform = platform;
		if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
		Scenes.Register();
		EngineHost.Start(SceneName.loading);
		EngineHost.Run(1);
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static Vector3 Screen(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)); }

	/// <summary>The active objects named so, in the scene's order.</summary>
	public static IEnumerable<GameObject> Named(string name)
	{
		return EngineHost.Hierarchy().Where(g => g.activeInHierarchy && g.name == name);
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	// A raycast-blocking group drawn after the button and not holding it covers it.
	static bool Covered(GameObject button)
	{
		var order = EngineHost.Hierarchy().ToList();
		return order.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<CanvasGroup>())
			.Any(c => c != null && c.blocksRaycasts && order.IndexOf(c.gameObject) > order.IndexOf(button) && !PathOf(button.transform).StartsWith(PathOf(c.transform) + "/"));
	}

	/// <summary>One command, then about one second of game time.</summary>
	public static void Run(string line)
	{
		var a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		switch (a[0])
		{
			case "click":
				var go = Named(a[1]).Skip(a.Length > 2 ? int.Parse(a[2]) - 1 : 0).FirstOrDefault(g => g.GetComponent<Button>() != null);
				var button = go == null ? null : go.GetComponent<Button>();
				if (button == null) Console.WriteLine("no active button named " + a[1]);
				else if (!button.enabled || Covered(go)) Console.WriteLine(a[1] + " does not respond");
				else button.onClick.Invoke();
				break;
			case "drag":
				Input.SetMouse(Screen(F(a[1]), F(a[2])), true);
				EngineHost.Frame();
				for (int i = 1; i <= 10; i++)
				{
					float t = i / 10f;
					Input.SetMouse(Screen(F(a[1]) + (F(a[3]) - F(a[1])) * t, F(a[2]) + (F(a[4]) - F(a[2])) * t), true);
					EngineHost.Frame();
				}
				Input.SetMouse(Screen(F(a[3]), F(a[4])), false);
				EngineHost.Frame();
				break;
			case "tap":
				Input.SetMouse(Screen(F(a[1]), F(a[2])), true);
				EngineHost.Frame();
				Input.SetMouse(Screen(F(a[1]), F(a[2])), false);
				EngineHost.Frame();
				break;
			case "swipe":
				var view = Named(a[1]).Select(g => g.GetComponent<ScrollRect>()).FirstOrDefault(s => s != null);
				var data = new PointerEventData(EventSystem.current);
				foreach (var h in view.gameObject.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
				view.horizontalNormalizedPosition = Mathf.Max(0, Math.Min(1, view.horizontalNormalizedPosition + F(a[2])));
				foreach (var h in view.gameObject.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
				break;
			case "back":
				Input.SetKey(KeyCode.Escape, true);
				EngineHost.Frame();
				Input.SetKey(KeyCode.Escape, false);
				break;
			case "wait":
				EngineHost.Run(F(a[1]));
				break;
			case "show":
				Show(a.Length > 1 ? a[1] : null);
				return;
			default:
				Console.WriteLine("commands: click NAME [N], drag X1 Y1 X2 Y2, tap X Y, swipe NAME DX, back, wait S, show [NAME]");
				return;
		}
		EngineHost.Run(1);
	}

	/// <summary>A line for each active object in the camera's view that shows a text or a sprite, with its path and world position.</summary>
	public static void Show(string under)
	{
		var cam = Camera.main;
		var corner = cam.ViewportToWorldPoint(new Vector3(1, 1, 0)) - cam.transform.position;
		foreach (var go in EngineHost.Hierarchy().Where(g => g.activeInHierarchy))
		{
			string path = PathOf(go.transform);
			var at = go.transform.position - cam.transform.position;
			if (under != null && !("/" + path + "/").Contains("/" + under + "/") || Math.Abs(at.x) > corner.x || Math.Abs(at.y) > corner.y) continue;
			var what = new List<string>();
			foreach (var t in go.GetComponents<Text>()) if (t.enabled) what.Add("\"" + t.text + "\"");
			foreach (var t in go.GetComponents<TextMesh>()) what.Add("\"" + t.text + "\"");
			foreach (var i in go.GetComponents<Image>())
			{
				var s = i.overrideSprite ?? i.sprite;
				if (i.enabled && s != null) what.Add("[" + s.name + "]");
			}
			foreach (var r in go.GetComponents<SpriteRenderer>()) if (r.enabled && r.sprite != null) what.Add("[" + r.sprite.name + "]");
			if (what.Count > 0)
				Console.WriteLine("{0} {1} {2}", path, string.Join(" ", what), ((Vector2)go.transform.position).ToString());
		}
	}
}
