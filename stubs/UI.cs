// Stand-in for Unity's UI, events, event system and scene manager (UnityEngine.UI, .Events,
// .EventSystems, .SceneManagement). Nothing is drawn: the host presses buttons and drags scroll
// views by calling them, and builds each scene in code when it is loaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Image : Behaviour
	{
		public Sprite sprite, overrideSprite;
		public Color color = Color.white;
		public float fillAmount = 1f;
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	/// <summary>A horizontal scroll view: its normalized position moves the content across the view.</summary>
	public class ScrollRect : Behaviour
	{
		public RectTransform content;
		float _position;

		public float horizontalNormalizedPosition
		{
			get { return _position; }
			set
			{
				_position = value;
				var p = content.localPosition;
				p.x = -value * (content.sizeDelta.x - ((RectTransform)transform).sizeDelta.x);
				content.localPosition = p;
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public EventSystem eventSystem;
		public PointerEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
	}

	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;

		void OnEnable() { current = this; }

		/// <summary>The host sends UI presses straight to buttons, so a world press is never over the UI.</summary>
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>The scene is swapped at the end of the frame, as Unity loads it for the next one.</summary>
		public static void LoadScene(string sceneName)
		{
			if (!EngineHost.scenes.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
			EngineHost.pendingScene = sceneName;
		}

		public static Scene GetActiveScene() { return new Scene { name = EngineHost.activeScene }; }
	}
}
