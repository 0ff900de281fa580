// Stand-in for the Unity engine (UnityEngine): objects, components, the Transform hierarchy, Unity's null, the
// script lifecycle, Invoke and coroutines, Instantiate and Destroy. No rendering. The host (player/) drives it
// through UnityEngine.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName;
		static int nextId;
		[NonSerialized] internal int id = ++nextId;

		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return id; }
		/// <summary>
		/// Gives only the name, while Unity's ToString also names the type in parentheses, as in
		/// "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, t => { t.position = position; t.rotation = rotation; });
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}
		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go) go.transform.root.gameObject.ddol = true;
		}
		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		/// <summary>
		/// Only components are searched here, so asking for GameObject gives an empty array, while
		/// Unity's FindObjectsOfType&lt;GameObject&gt; returns the active game objects themselves.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true, isPrefab, ddol;
		[NonSerialized] Transform tr;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			tr = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(tr);
			Engine.Register(this);
			foreach (Type t in types)
				if (!typeof(Transform).IsAssignableFrom(t))
					AddComponent(t);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }
		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Engine.Sync(this);
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(tr is RectTransform))
			{
				RectTransform rt = new RectTransform();
				rt.CopyFrom(tr);
				components[components.IndexOf(tr)] = rt;
				rt.go = this;
				tr = rt;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour)
				Engine.behaviours.Add((MonoBehaviour)c);
			Engine.Sync(this, false);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
				received |= Engine.Call(mb, methodName, value == null ? null : new object[] { value }, true);
			if (!received)
				Engine.ReportError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that no object carries gives an empty array here, and null from
		/// FindGameObjectWithTag, even when the tag is not defined, while Unity throws a
		/// UnityException for a tag missing from its tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy && !g.destroyed).ToArray();
		}
		/// <summary>
		/// Only an exact name is matched here, while Unity's Find also takes a path containing '/'
		/// and walks the hierarchy along it.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.destroyed);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool isEnabledState;
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (go != null)
					Engine.Sync(go, false);
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && go.activeInHierarchy; } }
		internal virtual void OnStateChanged(bool on) { }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.InvokeEntry { owner = this, method = methodName, due = Time.time + time, repeat = -1f }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.InvokeEntry { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke() { Engine.invokes.RemoveAll(e => e.owner == (object)this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(e => e.owner == (object)this && e.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			if (!gameObject.activeInHierarchy)
			{
				Engine.ReportError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				c.done = true;
				return c;
			}
			Engine.coroutines.Add(c);
			Engine.Advance(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// No Awake or OnEnable is called on the new instance here, while Unity's CreateInstance
		/// calls both.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T so = (T)Activator.CreateInstance(typeof(T), true);
			so.name = typeof(T).Name;
			return so;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int resumeFrame;
		internal float resumeTime;
		internal object waitFor;
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentRef;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyFrom(Transform t)
		{
			localPosition = t.localPosition;
			localRotation = t.localRotation;
			localScale = t.localScale;
			parentRef = t.parentRef;
			children = t.children;
			foreach (Transform c in children)
				c.parentRef = this;
			if (parentRef != null)
				parentRef.children[parentRef.children.IndexOf(t)] = this;
		}

		public Transform parent { get { return parentRef; } set { SetParent(value); } }
		public Transform root { get { return parentRef == null ? this : parentRef.root; } }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		/// <summary>
		/// Only world position and rotation are kept here, while Unity's SetParent with
		/// worldPositionStays also changes localScale so that the world scale stays as it was.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentRef != null)
				parentRef.children.Remove(this);
			parentRef = p;
			if (p != null)
				p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			Engine.Sync(gameObject);
		}

		/// <summary>
		/// A root always gives 0 here, while Unity gives its index among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return parentRef != null ? parentRef.children.IndexOf(this) : 0; }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }

		public Vector3 lossyScale { get { return parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return parentRef == null ? localPosition : parentRef.TransformPoint(localPosition); }
			set { localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentRef == null ? localRotation : parentRef.rotation * localRotation; }
			set { localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			if (worldPosition != position)
				rotation = Quaternion.LookRotation(worldPosition - position);
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// Here anchoredPosition is just localPosition's x and y, while in Unity it is the pivot's
		/// offset from the anchors' reference point, so the two agree only when that point is the
		/// parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	// The engine's own bookkeeping: live objects, the lifecycle, Invoke, coroutines, destruction, scene loading.
	internal static class Engine
	{
		internal class InvokeEntry
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due, repeat;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int building;
		internal static List<KeyValuePair<float, Action>> later = new List<KeyValuePair<float, Action>>();

		// Runs an action after some unscaled time, as an outside service answers a request.
		internal static void After(float seconds, Action action) { later.Add(new KeyValuePair<float, Action>(Time.unscaledTime + seconds, action)); }

		internal static void RunLater()
		{
			foreach (KeyValuePair<float, Action> p in later.Where(x => x.Key <= Time.unscaledTime).ToList())
			{
				later.Remove(p);
				p.Value();
			}
		}
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform c in root.transform.children.ToList())
				foreach (GameObject g in Tree(c.gameObject))
					yield return g;
		}

		internal static void ReportError(string message)
		{
			Host.errors.Add(message);
			Host.Print("Error: " + message);
		}

		internal static void ReportError(Exception e, string where)
		{
			ReportError(e.GetType().Name + ": " + e.Message + " (" + where + ")\n" + e.StackTrace);
		}

		// Calls into the scripts as Unity's event system does: an exception is logged and the game goes on.
		internal static void Guard(Action call, string where)
		{
			try
			{
				call();
			}
			catch (Exception e)
			{
				ReportError(e, where);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m))
				return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methods[(type, name)] = m;
			return m;
		}

		// Calls a script's method by name, as Unity sends its messages; a script's exception is logged and play goes on.
		internal static bool Call(Object target, string name, object[] args = null, bool anyArgs = false)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null)
				return false;
			int n = m.GetParameters().Length;
			if (n > 0 && (args == null || args.Length != n))
			{
				if (!anyArgs)
					return false;
				args = new object[] { null };
			}
			try
			{
				object result = m.Invoke(target, n == 0 ? null : args);
				if (result is IEnumerator && target is MonoBehaviour)
					((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				ReportError(e.InnerException ?? e, target.GetType().Name + "." + name);
			}
			return true;
		}

		// Brings a hierarchy's scripts in line with their active and enabled state: Awake, OnEnable, OnDisable.
		internal static void Sync(GameObject go, bool recurse = true)
		{
			if (building > 0 || go.isPrefab || go.destroyed)
				return;
			bool active = go.activeInHierarchy;
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
			{
				if (b.destroyed)
					continue;
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null && active && !mb.awoken)
				{
					mb.awoken = true;
					Call(mb, "Awake");
				}
				bool want = active && b.enabled && (mb == null || mb.awoken) && !b.destroyed;
				if (want == b.isEnabledState)
					continue;
				b.isEnabledState = want;
				b.OnStateChanged(want);
				if (mb != null)
					Call(mb, want ? "OnEnable" : "OnDisable");
			}
			if (!active)
				coroutines.RemoveAll(c => c.owner.gameObject == go);
			if (recurse)
				foreach (Transform c in go.transform.children.ToList())
					Sync(c.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o)
				return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				List<GameObject> tree = Tree(go).ToList();
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToList())
						DestroyComponent(c);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parentRef != null)
					go.transform.parentRef.children.Remove(go.transform);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				DestroyComponent(comp);
				comp.go.components.Remove(comp);
				return;
			}
			o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			MonoBehaviour mb = c as MonoBehaviour;
			if (b != null && b.isEnabledState)
			{
				b.isEnabledState = false;
				b.OnStateChanged(false);
				if (mb != null)
					Call(mb, "OnDisable");
			}
			if (mb != null)
			{
				if (mb.awoken)
					Call(mb, "OnDestroy");
				behaviours.Remove(mb);
				mb.CancelInvoke();
				coroutines.RemoveAll(x => x.owner == (object)mb);
			}
			c.destroyed = true;
		}

		// Runs a coroutine to its next yield and notes what it waits for.
		internal static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				ReportError(e, "coroutine of " + c.owner.GetType().Name);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			object y = c.routine.Current;
			c.waitFor = y;
			c.resumeFrame = Time.frameCount + 1;
			if (y is WaitForSeconds)
				c.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator)
				c.waitFor = c.owner.StartCoroutine((IEnumerator)y);
		}

		static bool Ready(Coroutine c)
		{
			if (c.waitFor is WaitForSeconds)
				return Time.time >= c.resumeTime;
			if (c.waitFor is AsyncOperation)
				return ((AsyncOperation)c.waitFor).isDone;
			if (c.waitFor is Coroutine)
				return ((Coroutine)c.waitFor).done;
			// Anything else that is yielded, null included, waits one frame here, while Unity
			// gives WaitForEndOfFrame and WaitForFixedUpdate their own timing.
			return Time.frameCount >= c.resumeFrame;
		}

		internal static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.OrderBy(x => x.due).ToList())
			{
				if (!invokes.Contains(e) || Time.time < e.due)
					continue;
				if (e.repeat > 0f)
					e.due += e.repeat;
				else
					invokes.Remove(e);
				if (!Call(e.owner, e.method))
					ReportError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList())
				if (coroutines.Contains(c) && !c.done && Ready(c))
					Advance(c);
		}

		internal static void Send(string message, bool needsStart, object[] args = null)
		{
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (!mb.destroyed && mb.isEnabledState && (!needsStart || mb.started))
					Call(mb, message, args);
		}

		internal static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (!mb.destroyed && mb.isEnabledState && !mb.started)
				{
					mb.started = true;
					Call(mb, "Start");
				}
		}

		internal static void RunDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				List<Object> list = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (Object o in list)
					DestroyNow(o);
			}
		}
	}

	// Clones a hierarchy as Instantiate does: serialized fields copied, references inside it re-pointed to the clone.
	internal static class Cloner
	{
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static Object Instantiate(Object original, Action<Transform> place)
		{
			if (original is ScriptableObject)
			{
				Object so = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, so, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
				so.name = original.name + "(Clone)";
				return so;
			}
			GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Engine.building++;
			GameObject clone;
			try
			{
				clone = CopyTree(src, null, map);
				foreach (KeyValuePair<object, object> p in map.ToList())
					if (p.Key is Component)
						CopyFields(p.Key, p.Value, map);
				clone.name = src.name + "(Clone)";
				clone.transform.localPosition = src.transform.position;
				clone.transform.localRotation = src.transform.rotation;
				if (place != null)
					place(clone.transform);
			}
			finally
			{
				Engine.building--;
			}
			Engine.Sync(clone);
			return original is Component ? (Object)map[original] : clone;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = src.tag;
			go.layer = src.layer;
			go.active = src.active;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null)
				go.transform.SetParent(parent, false);
			foreach (Component c in src.components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				if (copy is MonoBehaviour)
					Engine.behaviours.Add((MonoBehaviour)copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static bool Serialized(FieldInfo f, bool engineType)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized)
				return false;
			return engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f, t.Assembly == engine))
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			object mapped;
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			if (map.TryGetValue(v, out mapped))
				return mapped;
			if (v is Object)
				return v;
			// Delegate fields are carried over here and re-pointed at the clone's objects, while
			// Unity's Instantiate copies only what its serializer writes, which leaves plain
			// delegate fields as the new instance's constructor set them.
			Delegate d = v as Delegate;
			if (d != null)
				return Delegate.Combine(d.GetInvocationList().Select(x => x.Target != null && map.ContainsKey(x.Target)
					? Delegate.CreateDelegate(x.GetType(), map[x.Target], x.Method) : x).ToArray());
			Array a = v as Array;
			if (a != null)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			Type type = v.GetType();
			if (v is IList && type.IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
					list.Add(CopyValue(item, map));
				return list;
			}
			if (type.IsSerializable || type.Assembly == engine)
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				// Through map, an object that several fields share stays shared in the clone,
				// while Unity's serializer makes a separate copy of a plain serializable class for
				// each field that refers to it.
				map[v] = copy;
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}
	}
}
