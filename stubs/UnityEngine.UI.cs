// Stand-in for Unity's UI, events, event system and scene manager (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems, UnityEngine.SceneManagement). Nothing is drawn: the host reads and taps the components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void Invoke()
		{
			foreach (UnityAction call in calls.ToList())
				call();
		}
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToList())
				call(arg0);
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;

		// Interactable when it and every CanvasGroup above it allow interaction, as Unity's UI decides.
		public bool IsInteractable()
		{
			for (Transform t = transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (g.enabled && !g.interactable)
						return false;
					if (g.ignoreParentGroups)
						return interactable;
				}
			return interactable;
		}
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public float minValue = 0f, maxValue = 1f;
		float current;
		public float value
		{
			get { return current; }
			// Clamped into minValue..maxValue as in Unity, but this stub has no onValueChanged, so
			// setting the value notifies no one, unlike Unity's Slider.
			set { current = Mathf.Clamp(value, minValue, maxValue); }
		}
	}

	public class InputField : Selectable
	{
		public string text = string.Empty;
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
	}

	// Lays its active children out in a row, a cell and a space apart, once a frame as Unity's layout does.
	public class GridLayoutGroup : MonoBehaviour
	{
		public Vector2 spacing;
		public Vector2 cellSize;

		internal static void LayoutAll()
		{
			foreach (GridLayoutGroup g in FindObjectsOfType<GridLayoutGroup>())
			{
				int i = 0;
				// Unity's GridLayoutGroup wraps cells into rows and columns by padding, start
				// corner and constraint; this stub puts every active child on one row at y 0.
				foreach (Transform c in g.transform)
					if (c.gameObject.activeSelf)
						c.localPosition = new Vector3(i++ * (g.cellSize.x + g.spacing.x), 0f, 0f);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	using UnityEngine.Events;

	public class BaseEventData
	{
		public GameObject selectedObject;
	}

	public enum EventTriggerType { Select, Deselect, Submit }

	public class EventTrigger : MonoBehaviour
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();

		internal static void Execute(GameObject go, EventTriggerType type, BaseEventData data)
		{
			if (go == null)
				return;
			foreach (EventTrigger t in go.GetComponents<EventTrigger>())
				foreach (Entry e in t.triggers.ToList())
					if (e.eventID == type)
						Engine.Guard(() => e.callback.Invoke(data), t.GetType().Name + "." + type);
		}
	}

	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		GameObject selected;
		public GameObject currentSelectedGameObject { get { return selected; } }

		void OnEnable()
		{
			current = this;
		}
		void OnDisable() { if (current == this) current = null; }

		public void SetSelectedGameObject(GameObject go)
		{
			if (go == selected)
				return;
			BaseEventData data = new BaseEventData { selectedObject = go };
			// Unity sends deselect and select to every handler on the object; this stub runs only
			// EventTrigger entries.
			EventTrigger.Execute(selected, EventTriggerType.Deselect, data);
			selected = go;
			EventTrigger.Execute(go, EventTriggerType.Select, data);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Host.RequestScene(sceneName, null); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Host.RequestScene(sceneName, op);
			return op;
		}
	}
}
