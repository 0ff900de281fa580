// The host's side of the engine stand-in: what Unity's player does around the scripts. The host (player/, tests)
// registers scenes and prefabs, loads the first scene, feeds input and the network state, and runs frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<string> errors = new List<string>();
		static List<string> sceneOrder = new List<string>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static string pendingScene;
		static AsyncOperation pendingOp;
		static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static List<Touch> nextTouches = new List<Touch>();

		public static IReadOnlyList<string> Errors { get { return errors; } }
		public static StringBuilder Output = new StringBuilder();
		public static bool Echo = true;
		public static bool QuitRequested { get; internal set; }
		public static string ActiveScene { get; private set; }

		public static void Print(string line)
		{
			Output.AppendLine(line);
			if (Echo)
				Console.WriteLine(line);
		}

		// Wipes the world and points PlayerPrefs and the device's files at dataPath.
		public static void Reset(string dataPath)
		{
			foreach (GameObject go in Engine.objects.Concat(prefabs.Values).ToList())
				foreach (GameObject g in Engine.Tree(go))
				{
					g.destroyed = true;
					foreach (Component c in g.components)
						c.destroyed = true;
				}
			Engine.objects.Clear();
			Engine.behaviours.Clear();
			Engine.invokes.Clear();
			Engine.coroutines.Clear();
			Engine.destroyQueue.Clear();
			Engine.later.Clear();
			Animator.live.Clear();
			Collider.Clear();
			DG.Tweening.TweenRunner.Clear();
			Facebook.Unity.FB.Reset();
			UnityEngine.EventSystems.EventSystem.current = null;
			sceneOrder.Clear();
			scenes.Clear();
			prefabBuilders.Clear();
			prefabs.Clear();
			pendingScene = null;
			nextKeys.Clear();
			nextTouches.Clear();
			errors.Clear();
			Output.Clear();
			QuitRequested = false;
			ActiveScene = null;
			Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Network = true;
			Directory.CreateDirectory(dataPath);
			Application.persistentDataPath = dataPath;
			PlayerPrefs.Unload();
		}

		public static void RegisterScene(string name, Action build)
		{
			sceneOrder.Add(name);
			scenes[name] = build;
		}
		static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }

		public static void RegisterPrefab(string name, Func<GameObject> build) { prefabBuilders[name] = build; }

		internal static Object LoadPrefab(string name)
		{
			GameObject go;
			Func<GameObject> build;
			if (!prefabs.TryGetValue(name, out go) && prefabBuilders.TryGetValue(name, out build))
				prefabs[name] = go = Prefab(build);
			return go;
		}

		// Builds a prefab: a template that lives in no scene, is never awoken and is cloned by Instantiate.
		public static GameObject Prefab(Func<GameObject> build)
		{
			Engine.building++;
			GameObject root;
			try
			{
				root = build();
			}
			finally
			{
				Engine.building--;
			}
			foreach (GameObject g in Engine.Tree(root))
			{
				g.isPrefab = true;
				Engine.objects.Remove(g);
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>())
					Engine.behaviours.Remove(mb);
			}
			return root;
		}

		internal static void RequestScene(string name, AsyncOperation op)
		{
			pendingScene = name;
			pendingOp = op;
		}

		// Loads a scene at once: what is not kept by DontDestroyOnLoad is destroyed, the scene's objects are built,
		// awoken and enabled, and the survivors hear OnLevelWasLoaded.
		public static void LoadScene(string name) { LoadScene(name, null, false); }

		static void LoadScene(string name, AsyncOperation op, bool notify)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Engine.ReportError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			Engine.RunDestroys();
			foreach (GameObject root in Engine.objects.Where(g => g.transform.parent == null && !g.ddol).ToList())
				Engine.DestroyNow(root);
			HashSet<GameObject> before = new HashSet<GameObject>(Engine.objects);
			ActiveScene = name;
			Engine.building++;
			try
			{
				build();
			}
			finally
			{
				Engine.building--;
			}
			foreach (GameObject root in Engine.objects.Where(g => !before.Contains(g) && g.transform.parent == null).ToList())
				Engine.Sync(root);
			if (op != null)
				op.isDone = true;
			if (notify)
				Engine.Send("OnLevelWasLoaded", false, new object[] { SceneIndex(name) });
			Print("[Scene] " + name);
		}

		public static bool Network
		{
			get { return Application.internetReachability != NetworkReachability.NotReachable; }
			set { Application.internetReachability = value ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static void Focus(bool on)
		{
			Engine.Send("OnApplicationFocus", false, new object[] { on });
			Engine.Send("OnApplicationPause", false, new object[] { !on });
		}

		// A tap on a button, handed on as Unity's event system does: a handler's exception is logged, not thrown.
		public static void Tap(UI.Button button) { Engine.Guard(button.onClick.Invoke, button.name + ".onClick"); }

		// Input for the next frame.
		public static void PressKey(KeyCode key) { nextKeys.Add(key); }
		public static void AddTouch(Vector2 position, TouchPhase phase)
		{
			nextTouches.Add(new Touch { position = position, phase = phase });
		}

		public static void Step(float dt)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.keysDown = nextKeys;
			Input.touchList = nextTouches;
			nextKeys = new HashSet<KeyCode>();
			nextTouches = new List<Touch>();
			Engine.RunStarts();
			Collider.Step();
			Engine.Send("Update", true);
			Engine.RunInvokes();
			Engine.RunCoroutines();
			Engine.RunLater();
			DG.Tweening.TweenRunner.Tick(Time.deltaTime, dt);
			Animator.Tick();
			Engine.Send("LateUpdate", true);
			UnityEngine.UI.GridLayoutGroup.LayoutAll();
			Input.keysDown.Clear();
			Input.touchList.Clear();
			Engine.RunDestroys();
			if (pendingScene != null)
			{
				string name = pendingScene;
				AsyncOperation op = pendingOp;
				pendingScene = null;
				pendingOp = null;
				LoadScene(name, op, true);
			}
		}

		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 1e-4f && !QuitRequested; t += dt)
				Step(dt);
		}

		// Every live object, depth first from the roots, in the order they were made.
		public static IEnumerable<GameObject> Hierarchy()
		{
			return Engine.objects.Where(g => g.transform.parent == null).ToList().SelectMany(Engine.Tree);
		}
	}
}
