// Stands in for Unity's object model and player loop: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, coroutines, and Engine (the host's frame and scene driver).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable 660, 661

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model and player loop in plain C#: each GameObject and Component is
	/// kept in Engine's lists, and Engine.Step runs one frame as Start, Update, coroutines,
	/// LateUpdate, OnGUI and end-of-frame coroutines, then a pending level load, then the queued
	/// Destroy calls. Messages such as Awake, Update or OnDestroy are found by reflection and
	/// cached per type and name. While Engine.Build runs a scene's builder, Awake and OnEnable are
	/// held back, and they are sent once it returns. Engine has no counterpart in Unity: the host
	/// calls Reset, RegisterScene, and Step or Run to drive the world.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum Space { World, Self }

	public class Object
	{
		internal bool destroyed;
		string objName = "";

		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed;
			bool bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj)
		{
			if (obj == null || Engine.destroyQueue.Contains(obj)) return;
			Engine.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).go;
			if (go != null) go.keep = true;
		}

		/// <summary>
		/// Only the component list is searched, so asking for GameObject or any other type that is
		/// not a Component gives null here, while Unity's FindObjectOfType can also return such
		/// objects.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in Engine.comps)
			{
				if (!c.destroyed && type.IsInstanceOfType(c) && c.go.activeInHierarchy) return c;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, true, position, rotation);
		}

		internal Object CloneAsset()
		{
			Object o = (Object)MemberwiseClone();
			o.destroyed = false;
			o.name = name + "(Clone)";
			return o;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool active = true;
		internal bool keep;
		string objTag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			AddRaw(tr);
			Engine.objects.Add(this);
		}

		internal void AddRaw(Component c)
		{
			c.go = this;
			components.Add(c);
			Engine.comps.Add(c);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public string tag
		{
			get { return objTag; }
			set { objTag = value; }
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tr; t != null; t = t.parentTr)
				{
					if (!t.go.active) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (activeInHierarchy != was) Engine.ChangedActive(this, !was);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return (T)(object)FindInChildren(typeof(T)); }

		public Component GetComponentInChildren(Type type) { return FindInChildren(type); }

		Component FindInChildren(Type type)
		{
			if (activeInHierarchy)
			{
				Component c = GetComponent(type);
				if (c != null) return c;
			}
			foreach (Transform ch in tr.children)
			{
				Component c = ch.go.FindInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy)
			{
				foreach (Component c in components)
				{
					if (c is T) list.Add((T)(object)c);
				}
			}
			foreach (Transform ch in tr.children) ch.go.CollectInChildren(list, includeInactive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			}
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (!type.IsInstanceOfType(tr)) ReplaceTransform((Transform)Activator.CreateInstance(type, true));
				return tr;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			AddRaw(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		// A UI object's Transform becomes a RectTransform, keeping its place and children.
		internal void ReplaceTransform(Transform n)
		{
			Transform old = tr;
			n.go = this;
			n.lp = old.lp;
			n.lr = old.lr;
			n.ls = old.ls;
			n.parentTr = old.parentTr;
			n.children = old.children;
			if (old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = n;
			foreach (Transform ch in n.children) ch.parentTr = n;
			components[components.IndexOf(old)] = n;
			old.destroyed = true;
			Engine.comps.Add(n);
			tr = n;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		// Calls the method on every component that has it (not on an inactive object), with 0 or 1 argument.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					if (c.destroyed) continue;
					MethodInfo m = Engine.Receiver(c.GetType(), methodName, value);
					if (m == null) continue;
					found = true;
					Engine.Call(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.tr;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parentTr;
					ok = t != null && t.go.name == parts[i];
				}
				if (ok && rooted && t.parentTr != null) ok = false;
				if (ok) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		// Called on a copy made by Instantiate once every field is copied and the copy is placed.
		internal virtual void Cloned(Component original) { }
	}

	public class Behaviour : Component
	{
		internal bool en = true;
		internal bool started;

		public bool enabled
		{
			get { return en; }
			set
			{
				if (en == value) return;
				en = value;
				if (awoken && go.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled { get { return en && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.Receiver(GetType(), methodName, value);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value }) as IEnumerator;
			return Engine.StartCoroutine(this, e, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Engine.coroutines)
			{
				if (co.owner == this && co.method == methodName) co.done = true;
			}
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in Engine.coroutines)
			{
				if (co.owner == this && co.root == routine) co.done = true;
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.coroutines)
			{
				if (ReferenceEquals(co.owner, this)) co.done = true;
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal IEnumerator root;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int wait;			// 0 next frame, 1 seconds, 2 end of frame, 3 another coroutine
		internal int frame;
		internal float until;
		internal Coroutine other;
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;

		public Vector3 localPosition
		{
			get { return lp; }
			set { lp = value; }
		}

		public Quaternion localRotation
		{
			get { return lr; }
			set { lr = value; }
		}

		public Vector3 localScale
		{
			get { return ls; }
			set { ls = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return lr.eulerAngles; }
			set { lr = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentTr == null ? lp : parentTr.TransformPoint(lp); }
			set { lp = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTr == null ? lr : parentTr.rotation * lr; }
			set { lr = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale { get { return parentTr == null ? ls : Vector3.Scale(parentTr.lossyScale, ls); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		public Transform parent
		{
			get { return parentTr; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, null) || p.destroyed) p = null;
			Vector3 wp = position;
			Quaternion wr = rotation;
			Vector3 ws = lossyScale;
			bool was = go.activeInHierarchy;
			if (parentTr != null) parentTr.children.Remove(this);
			parentTr = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
			}
			if (go.activeInHierarchy != was) Engine.ChangedActive(go, !was);
		}

		// A path of child names, "a/b", inactive children included.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform ch in t.children)
				{
					if (ch.go.name == part) { next = ch; break; }
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		/// <summary>
		/// Enumerates a copy of the child list taken at this call, so children reparented or
		/// destroyed inside a foreach do not change the loop; Unity's Transform enumerator reads
		/// the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	// The host's and the tests' side of the engine: frames, scenes and a fresh world.
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> comps = new List<Component>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingLoad;
		static int building;
		static bool inFrame;
		static bool endOfFrame;
		static int dispatching;
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<(Type, string, Type), MethodInfo> receivers = new Dictionary<(Type, string, Type), MethodInfo>();

		public static void Reset(string dataDir)
		{
			foreach (GameObject go in objects) go.destroyed = true;
			foreach (Component c in comps) c.destroyed = true;
			objects.Clear();
			comps.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			pendingLoad = null;
			building = 0;
			inFrame = false;
			endOfFrame = false;
			dispatching = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.frameCount = 0;
			Time.fixedDeltaTime = 0.02f;
			Input.Clear();
			System.IO.Directory.CreateDirectory(dataDir);
			Application.persistentDataPath = dataDir;
			Application.dataPath = dataDir;
			Application.loadedLevelName = "";
			PlayerPrefs.Load();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Runs build with Awake/OnEnable held back, then wakes every active object in creation order,
		// as Unity does after loading a scene; so a builder may set fields after AddComponent.
		public static void Build(Action build)
		{
			building++;
			try
			{
				build();
			}
			finally
			{
				building--;
			}
			if (building > 0) return;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (!c.awoken && !c.destroyed && go.activeInHierarchy) Wake(c);
				}
			}
		}

		/// <summary>
		/// Every frame advances Time by exactly FrameTime, whereas Unity's deltaTime follows real
		/// elapsed time. There is no FixedUpdate phase, so a script's FixedUpdate is never called
		/// here, unlike Unity, which calls it at fixedDeltaTime steps.
		/// </summary>
		public static void Step()
		{
			inFrame = true;
			Time.frameCount++;
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			Input.BeginFrame();
			RunStarts();
			Phase("Update");
			RunCoroutines(false);
			Phase("LateUpdate");
			Phase("OnGUI");
			endOfFrame = true;
			RunCoroutines(true);
			endOfFrame = false;
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadNow(name);
			}
			// After the load, so that copies destroying themselves in Awake are gone before any Start.
			for (int i = 0; i < destroyQueue.Count; i++) DestroyNow(destroyQueue[i]);
			destroyQueue.Clear();
			Input.EndFrame();
			inFrame = false;
			objects.RemoveAll(o => o.destroyed);
			comps.RemoveAll(c => c.destroyed);
			coroutines.RemoveAll(co => co.done);
		}

		public static void Run(float seconds)
		{
			// For example, Run(1) rounds 1 / (1/60) to 60 frames and leaves Time.time 1 second
			// later; Run(0.005) rounds to 0 and runs no frame.
			int n = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < n; i++) Step();
		}

		public static void Quit() { PlayerPrefs.Save(); }

		public static IEnumerable<GameObject> Roots
		{
			get
			{
				List<GameObject> list = new List<GameObject>();
				foreach (GameObject go in objects)
				{
					if (!go.destroyed && go.tr.parentTr == null) list.Add(go);
				}
				return list;
			}
		}

		// Called by Application.LoadLevel: at the end of the frame when game code asks, at once when the host does.
		internal static void LoadLevel(string name)
		{
			if (inFrame || dispatching > 0 || building > 0) pendingLoad = name;
			else LoadNow(name);
		}

		static void LoadNow(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.tr.parentTr == null && !go.keep) DestroyNow(go);
			}
			Application.loadedLevelName = name;
			Build(build);
		}

		static void RunStarts()
		{
			for (int i = 0; i < comps.Count; i++)
			{
				Behaviour b = comps[i] as Behaviour;
				if (b == null || b.started || !b.awoken || b.destroyed || !b.en || !b.go.activeInHierarchy) continue;
				b.started = true;
				IEnumerator e = Send(b, "Start") as IEnumerator;
				if (e != null && b is MonoBehaviour) ((MonoBehaviour)b).StartCoroutine(e);
			}
		}

		static void Phase(string message)
		{
			int n = comps.Count;
			for (int i = 0; i < n; i++)
			{
				Behaviour b = comps[i] as Behaviour;
				if (b == null || !b.started || b.destroyed || !b.en || !b.go.activeInHierarchy) continue;
				Send(b, message);
			}
		}

		internal static void Wake(Component c)
		{
			if (building > 0) return;
			c.awoken = true;
			Send(c, "Awake");
			Behaviour b = c as Behaviour;
			if (b != null && !b.destroyed && b.en && b.go.activeInHierarchy) Send(b, "OnEnable");
		}

		// go's activeInHierarchy became now: Awake/OnEnable or OnDisable down its active subtree.
		internal static void ChangedActive(GameObject go, bool now)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				Behaviour b = c as Behaviour;
				if (now)
				{
					if (!go.activeInHierarchy) return;
					if (!c.awoken) Wake(c);
					else if (b != null && b.en) Send(b, "OnEnable");
				}
				else
				{
					if (c.awoken && b != null && b.en) Send(b, "OnDisable");
					if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
				}
			}
			foreach (Transform ch in go.tr.children.ToArray())
			{
				if (!ch.destroyed && ch.go.active && ch.go.activeInHierarchy == now) ChangedActive(ch.go, now);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				DestroyMessages(go, go.activeInHierarchy);
				if (go.tr.parentTr != null) go.tr.parentTr.children.Remove(go.tr);
				MarkDestroyed(go);
			}
			else if (comp != null)
			{
				// Destroying a Transform on its own is silently ignored here; Unity refuses it
				// too, but logs an error telling the caller to destroy the GameObject instead.
				if (comp is Transform) return;
				ComponentMessages(comp, comp.go.activeInHierarchy);
				comp.go.components.Remove(comp);
				comp.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void DestroyMessages(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray()) ComponentMessages(c, active);
			foreach (Transform ch in go.tr.children.ToArray()) DestroyMessages(ch.go, active && ch.go.active);
		}

		static void ComponentMessages(Component c, bool active)
		{
			if (c.destroyed || !c.awoken) return;
			Behaviour b = c as Behaviour;
			if (b != null && b.en && active) Send(b, "OnDisable");
			Send(c, "OnDestroy");
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform ch in go.tr.children) MarkDestroyed(ch.go);
		}

		// Messages: a parameterless method of that name, private ones too, on the most derived type first.
		internal static MethodInfo Message(Type type, string name)
		{
			MethodInfo m;
			if (messages.TryGetValue((type, name), out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
			{
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			}
			messages[(type, name)] = m;
			return m;
		}

		// The method SendMessage/StartCoroutine(name) calls: one parameter taking value, or none.
		internal static MethodInfo Receiver(Type type, string name, object value)
		{
			Type vt = value == null ? null : value.GetType();
			MethodInfo found;
			if (receivers.TryGetValue((type, name, vt), out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
			{
				MethodInfo none = null;
				MethodInfo one = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) none = m;
					else if (ps.Length == 1 && one == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
				}
				found = value == null ? (none ?? one) : (one ?? none);
			}
			receivers[(type, name, vt)] = found;
			return found;
		}

		internal static object Send(Component c, string message)
		{
			MethodInfo m = Message(c.GetType(), message);
			return m == null ? null : Call(c, m, null);
		}

		// Like Unity, an exception in a script is logged and the frame goes on.
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			dispatching++;
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
			finally
			{
				dispatching--;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.method = method;
			co.root = routine;
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			dispatching++;
			try
			{
				while (!co.done)
				{
					IEnumerator e = co.stack.Peek();
					bool more;
					try
					{
						more = e.MoveNext();
					}
					catch (Exception ex)
					{
						Debug.LogException(ex);
						co.done = true;
						break;
					}
					if (co.done) break;
					if (!more)
					{
						co.stack.Pop();
						if (co.stack.Count == 0) co.done = true;
						continue;
					}
					object y = e.Current;
					if (y is IEnumerator)
					{
						co.stack.Push((IEnumerator)y);
						continue;
					}
					co.frame = Time.frameCount;
					co.wait = 0;
					if (y is WaitForSeconds)
					{
						co.wait = 1;
						co.until = Time.time + ((WaitForSeconds)y).seconds;
					}
					else if (y is WaitForEndOfFrame)
					{
						co.wait = 2;
						if (!inFrame || endOfFrame) co.frame++;
					}
					else if (y is Coroutine)
					{
						co.wait = 3;
						co.other = (Coroutine)y;
					}
					break;
				}
			}
			finally
			{
				dispatching--;
			}
		}

		static void RunCoroutines(bool atEnd)
		{
			int n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine co = coroutines[i];
				if (co.done) continue;
				if (co.owner.destroyed)
				{
					co.done = true;
					continue;
				}
				bool ready;
				if (atEnd) ready = co.wait == 2 && Time.frameCount >= co.frame;
				else if (co.wait == 0) ready = Time.frameCount > co.frame;
				else if (co.wait == 1) ready = Time.frameCount > co.frame && Time.time >= co.until - 1e-4f;
				else if (co.wait == 3) ready = co.other.done;
				else ready = false;
				if (ready) Advance(co);
			}
		}

		// Instantiate: copies the hierarchy with every field of every component; references into it lead to the copies.
		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if (original is Component) src = ((Component)original).go;
			if (src == null) return original.CloneAsset();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> copied = new List<Component>();
			GameObject dst = CopyTree(src, null, map, copied);
			dst.name = src.name + "(Clone)";
			foreach (Component c in copied) CopyFields(c, (Component)map[c], map);
			dst.tr.lp = placed ? position : src.tr.position;
			dst.tr.lr = placed ? rotation : src.tr.rotation;
			foreach (Component c in copied) ((Component)map[c]).Cloned(c);
			if (dst.active) ChangedActive(dst, true);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> copied)
		{
			GameObject d = new GameObject(s.name);
			d.tag = s.tag;
			if (s.tr.GetType() != typeof(Transform)) d.ReplaceTransform((Transform)Activator.CreateInstance(s.tr.GetType(), true));
			map[s] = d;
			map[s.tr] = d.tr;
			copied.Add(s.tr);
			d.tr.lp = s.tr.lp;
			d.tr.lr = s.tr.lr;
			d.tr.ls = s.tr.ls;
			if (parent != null)
			{
				d.tr.parentTr = parent;
				parent.children.Add(d.tr);
			}
			foreach (Component c in s.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				d.AddRaw(n);
				map[c] = n;
				copied.Add(c);
			}
			foreach (Transform ch in s.tr.children) CopyTree(ch.go, d.tr, map, copied);
			d.active = s.active;
			return d;
		}

		/// <summary>
		/// Unlike Unity, which copies only serialized fields, every instance field is copied,
		/// private and non-serialized ones included. MapValue redirects Unity objects inside the
		/// copied tree to their copies and duplicates arrays, Lists and [Serializable] classes
		/// outside System namespaces. A Dictionary or any other reference type it does not handle
		/// is shared with the original, and a delegate field still calls the original's target,
		/// where Unity would give the copy a fresh value.
		/// </summary>
		static void CopyFields(Component s, Component d, Dictionary<object, object> map)
		{
			if (s is Behaviour) ((Behaviour)d).en = ((Behaviour)s).en;
			for (Type t = s.GetType(); t != typeof(Transform) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(d, MapValue(f.GetValue(s), map));
				}
			}
		}

		static object MapValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is Delegate) return v;
			if (map.TryGetValue(v, out m)) return m;
			Array a = v as Array;
			if (a != null)
			{
				Array c = (Array)a.Clone();
				map[v] = c;
				if (a.Rank == 1 && !t.GetElementType().IsValueType)
				{
					for (int i = 0; i < a.Length; i++) c.SetValue(MapValue(a.GetValue(i), map), i);
				}
				return c;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList c = (IList)Activator.CreateInstance(t);
				map[v] = c;
				foreach (object e in (IList)v) c.Add(MapValue(e, map));
				return c;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
			{
				object c = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = c;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				{
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						f.SetValue(c, MapValue(f.GetValue(v), map));
					}
				}
				return c;
			}
			return v;
		}
	}
}
