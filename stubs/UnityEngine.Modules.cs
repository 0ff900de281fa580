// Stand-in for the Unity engine's modules (UnityEngine): time, input, debug output, PlayerPrefs, Application,
// Screen, Resources, Animator with clip events, audio, particles, renderers, trigger colliders, cameras, canvases.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Engine services kept in process: the host sets times, input and paths, PlayerPrefs keeps all
	/// values in one JSON file, Animator.Tick sends due clip events, and Collider.Step turns box
	/// overlaps into trigger messages.
	/// </summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Host.Print("Error: " + message); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath { get; internal set; }
		/// <summary>
		/// Only prints the address, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Host.Print("[Application] OpenURL " + url); }
		public static void Quit()
		{
			Host.Print("[Application] Quit");
			Host.QuitRequested = true;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720, unlike Unity, which reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				// A random id written once to a file in persistentDataPath, unlike Unity, which
				// derives it from the device.
				string path = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(path))
					File.WriteAllText(path, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(path);
			}
		}
	}

	// Kept in one JSON file in Application.persistentDataPath, written on each change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return prefs;
			}
		}
		internal static void Unload() { prefs = null; }

		static void Set(string key, string value)
		{
			Prefs[key] = value;
			Save();
		}
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Prefs.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			// All keys share one string map, so a value stored with SetString or SetFloat can be
			// read here when it parses, unlike Unity, where a key read with the wrong type gives
			// the default.
			return int.TryParse(GetString(key), out v) ? v : defaultValue;
		}
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float v;
			return float.TryParse(GetString(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Host.LoadPrefab(path); }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static List<Touch> touchList = new List<Touch>();
		internal static bool mouseDown, mouseHeld, mouseUp;
		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 always read false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}

	public class Sprite : Object
	{
		public Sprite() { name = "Sprite"; }
		public Sprite(string name) { this.name = name; }
	}

	public class Material : Object
	{
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		public bool enabled = true;
	}

	// An animator's parameters, and the clip events that the host declares: entering a state (a parameter reaching a
	// value, or the object's activation) sends a named method to a target after the clip's length, in unscaled time.
	public class Animator : Behaviour
	{
		[Serializable]
		internal class ClipEvent
		{
			internal string parameter;
			internal int value;
			internal float length;
			internal GameObject target;
			internal string method;
		}

		List<ClipEvent> clipEvents = new List<ClipEvent>();
		[NonSerialized] Dictionary<string, int> parameters = new Dictionary<string, int>();
		[NonSerialized] List<KeyValuePair<float, ClipEvent>> pending = new List<KeyValuePair<float, ClipEvent>>();
		internal static List<Animator> live = new List<Animator>();

		public void AddStateEvent(string parameter, int value, float clipLength, GameObject target, string method)
		{
			clipEvents.Add(new ClipEvent { parameter = parameter, value = value, length = clipLength, target = target, method = method });
		}
		public void AddActivationEvent(float clipLength, GameObject target, string method) { AddStateEvent(null, 0, clipLength, target, method); }

		void Set(string parameter, int value)
		{
			int old;
			parameters.TryGetValue(parameter, out old);
			parameters[parameter] = value;
			if (old != value && isEnabledState)
				Enter(parameter, value);
		}
		void Enter(string parameter, int value)
		{
			foreach (ClipEvent e in clipEvents)
				if (e.parameter == parameter && e.value == value)
					pending.Add(new KeyValuePair<float, ClipEvent>(Time.unscaledTime + e.length, e));
		}

		public void SetBool(string name, bool value) { Set(name, value ? 1 : 0); }
		public bool GetBool(string name) { return GetInteger(name) != 0; }
		public void SetInteger(string name, int value) { Set(name, value); }
		public int GetInteger(string name)
		{
			int v;
			return parameters.TryGetValue(name, out v) ? v : 0;
		}

		internal override void OnStateChanged(bool on)
		{
			pending.Clear();
			if (on)
			{
				live.Add(this);
				Enter(null, 0);
			}
			else
			{
				live.Remove(this);
				parameters.Clear();
			}
		}

		internal static void Tick()
		{
			foreach (Animator a in live.ToList())
				foreach (KeyValuePair<float, ClipEvent> p in a.pending.ToList())
				{
					ClipEvent e = p.Value;
					if (Time.unscaledTime < p.Key || !a.pending.Contains(p))
						continue;
					a.pending.Remove(p);
					if (a.isEnabledState && (e.parameter == null || a.GetInteger(e.parameter) == e.value) && e.target)
						e.target.SendMessage(e.method);
				}
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip(name, (float)lengthSamples / frequency);
		}
	}

	// Plays in real time (unscaled), as Unity's audio does; playing lasts the clip's length unless it loops.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool playOnAwake;
		[NonSerialized] float endTime = -1f, pausedLeft = -1f;

		void Start(float length)
		{
			if (!isActiveAndEnabled)
				return;
			pausedLeft = -1f;
			endTime = Math.Max(endTime, Time.unscaledTime + length);
		}
		public void Play()
		{
			endTime = -1f;
			if (clip != null)
				Start(loop ? float.PositiveInfinity : clip.length);
		}
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		/// <summary>
		/// volumeScale and volume are ignored, unlike Unity, which scales the sound by them.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) Start(c.length); }
		public void Stop() { endTime = -1f; pausedLeft = -1f; }
		public void Pause()
		{
			if (!isPlaying)
				return;
			pausedLeft = endTime - Time.unscaledTime;
			endTime = -1f;
		}
		public void UnPause() { if (pausedLeft > 0f) Start(pausedLeft); }
		public bool isPlaying { get { return Time.unscaledTime < endTime; } }
		internal override void OnStateChanged(bool on) { if (on && playOnAwake) Play(); else if (!on) Stop(); }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		[NonSerialized] float endTime = -1f;
		public void Play() { endTime = Time.time + duration; }
		public void Stop() { endTime = -1f; }
		public bool isPlaying { get { return Time.time < endTime; } }
	}

	// Trigger colliders: boxes around their object (rotation ignored); overlaps are checked each frame and sent to the
	// scripts of both objects as OnTriggerEnter, OnTriggerStay and OnTriggerExit.
	public class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;
		static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

		bool Overlaps(Collider o)
		{
			Vector3 a = transform.position + center, b = o.transform.position + o.center;
			Vector3 ea = Vector3.Scale(size, transform.lossyScale) / 2f, eb = Vector3.Scale(o.size, o.transform.lossyScale) / 2f;
			return Math.Abs(a.x - b.x) <= Math.Abs(ea.x) + Math.Abs(eb.x) && Math.Abs(a.y - b.y) <= Math.Abs(ea.y) + Math.Abs(eb.y)
				&& Math.Abs(a.z - b.z) <= Math.Abs(ea.z) + Math.Abs(eb.z);
		}

		static void Send(Collider a, Collider b, string message)
		{
			foreach (MonoBehaviour mb in a.GetComponents<MonoBehaviour>())
				if (mb.awoken)
					Engine.Call(mb, message, new object[] { b });
			foreach (MonoBehaviour mb in b.GetComponents<MonoBehaviour>())
				if (mb.awoken)
					Engine.Call(mb, message, new object[] { a });
		}

		internal static void Step()
		{
			List<Collider> all = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && all[i].transform.root != all[j].transform.root && all[i].Overlaps(all[j]))
						now.Add((all[i], all[j]));
			foreach ((Collider, Collider) p in now)
				Send(p.Item1, p.Item2, touching.ContainsKey(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach ((Collider, Collider) p in touching.Keys.Where(k => !now.Contains(k)).ToList())
				if (p.Item1 && p.Item2)
					Send(p.Item1, p.Item2, "OnTriggerExit");
			touching = now.ToDictionary(p => p, p => true);
		}
		internal static void Clear() { touching.Clear(); }
	}

	public class BoxCollider : Collider { }

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				// The Camera component's enabled flag is not checked, unlike Unity, which returns
				// only an enabled camera.
				GameObject go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(g => g.GetComponent<Camera>() != null);
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}

	public class Canvas : Behaviour
	{
		/// <summary>
		/// Does nothing, unlike Unity, which rebuilds canvas layouts.
		/// </summary>
		public static void ForceUpdateCanvases() { }
	}
}
