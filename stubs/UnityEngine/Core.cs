// A plain stand-in for the Unity engine, so the game's scripts build and run on .NET without
// Unity (the engine itself is not rebuilt). It implements only what the scripts and the host
// call: objects, game objects and transforms, the life cycle of components in Unity's order,
// messages by name, levels (loaded after the frame that asks for them, as in Unity), resources
// and prefabs (Core*.cs), and the maths, physics, rendering data, input, audio and prefs in the
// neighbouring files. Nothing is drawn or played.
//
// Its own members that Unity lacks:
//   Application.RegisterScene(string name, System.Action build)  scene builder run by LoadLevel(name)
//                                                                at the end of the frame, as in Unity
//   Application.platform setter                                  (default RuntimePlatform.LinuxPlayer)
//   Application.quitRequested                                    set true by Application.Quit()
//   Application.RunFrame()                                       runs one frame in Unity's order
//   Input.SetFrameInput(keysDown, fire1Down, mousePosition, touches)  input for the next frame
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace UnityEngine
{
	public enum SendMessageOptions { DontRequireReceiver = 1 }

	public class Object
	{
		internal string objName = "";
		internal bool destroyed, dying;

		[XmlIgnore]
		public string name
		{
			get { Component c = this as Component; return (object)c != null && (object)c.go != null ? c.go.objName : objName; }
			set { Component c = this as Component; if ((object)c != null && (object)c.go != null) c.go.objName = value; else objName = value; }
		}

		internal static bool Dead(Object o) { return (object)o == null || o.destroyed; }

		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			return da || db ? da && db : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		// Destroy waits for the end of the frame; until then the object is still there.
		public static void Destroy(Object obj)
		{
			if (!Dead(obj) && !Engine.pendingDestroy.Contains(obj)) Engine.pendingDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		// The callers keep root game objects.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject;
			if (!Dead(g)) g.keep = true;
		}

		// Only prefabs (loaded from Resources) can be copied: the copy is built again from the prefab file.
		public static Object Instantiate(Object original)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject g = original as GameObject;
			if ((object)g == null || g.source == null)
				throw new NotSupportedException("Instantiate: only prefabs loaded with Resources.Load can be copied here, not " + original);
			return Prefab.Instantiate(g);
		}

		// Enabled components of active game objects (Behaviours only when enabled), as an array of that type.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in GameObject.live)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).isEnabled)) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}

	public class ScriptableObject : Object { }

	public sealed class GameObject : Object
	{
		// Every live (not destroyed, not prefab asset) game object, in creation order.
		internal static List<GameObject> live = new List<GameObject>();

		internal List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool selfActive = true, isAsset, keep;
		internal System.Xml.Linq.XElement source;   // prefab element this object was built from

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			objName = name;
			isAsset = asset;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			if (!asset) live.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get { return !isAsset && !destroyed && selfActive && ((object)tr.parentT == null || tr.parentT.go.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (selfActive == value || destroyed) return;
			bool before = activeInHierarchy;
			selfActive = value;
			Engine.HierarchyChanged(this, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (destroyed) throw new InvalidOperationException("AddComponent on destroyed game object " + objName);
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
				throw new ArgumentException("AddComponent: " + type + " is not a component that can be added");
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			c.OnAdded();
			if (c is MonoBehaviour && !isAsset) Engine.behaviours.Add((MonoBehaviour)c);
			if (activeInHierarchy && Engine.loading == 0)
			{
				c.awoken = true;
				Engine.Call(c, "Awake");
				Engine.Refresh(c);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}

		// The first active game object of that name, or null.
		public static GameObject Find(string name)
		{
			foreach (GameObject g in live) if (g.objName == name && g.activeInHierarchy) return g;
			return null;
		}

		// Calls the method of that name (zero or one parameter) on every MonoBehaviour of an active
		// object; no receiver, no call (the stand-ins send with DontRequireReceiver only).
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) Engine.Send(c, methodName, value);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, onEnabled, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }

		// Called once right after the component is put on its game object (before Awake).
		internal virtual void OnAdded() { }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos, localEuler, scale = new Vector3(1f, 1f, 1f);

		// World values are the parent's world values plus the local ones (no rotation or scale in the chain).
		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 position
		{
			get { return (object)parentT == null ? localPos : parentT.position + localPos; }
			set { localPos = (object)parentT == null ? value : value - parentT.position; }
		}
		public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = value; } }
		public Vector3 eulerAngles
		{
			get { return (object)parentT == null ? localEuler : parentT.eulerAngles + localEuler; }
			set { localEuler = (object)parentT == null ? value : value - parentT.eulerAngles; }
		}
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		// Setting the parent keeps the world position and angles.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (ReferenceEquals(value, parentT)) return;
				for (Transform t = value; (object)t != null; t = t.parentT)
					if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
				Vector3 wp = position, we = eulerAngles;
				bool before = go.activeInHierarchy;
				if ((object)parentT != null) parentT.children.Remove(this);
				parentT = value;
				if ((object)value != null) value.children.Add(this);
				position = wp;
				eulerAngles = we;
				Engine.HierarchyChanged(go, before);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; if (!destroyed) Engine.Refresh(this); }
		}
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal int frame;   // first frame it may resume in
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine up to its first yield now; the rest resumes in later frames.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null || destroyed) return null;
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + go.objName + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { routine = routine, owner = this, frame = Time.frame };
			Engine.coroutines.Add(co);
			Engine.Step(co);
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.coroutines) if (ReferenceEquals(co.owner, this)) co.done = true;
		}

		// Invokes keep running while the behaviour is disabled or its object inactive; destroying stops them.
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			if (destroyed) return;
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.now + time, repeat = repeatRate });
		}
	}

	// The life cycle, messages and frame loop behind the public classes.
	internal static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
			public bool cancelled;
		}

		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static int loading;     // > 0 while a scene builder runs: Awake/OnEnable wait for its end
		internal static bool inFrame;

		static Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		// Instance methods of that name with at most one parameter, most derived first, private ones too.
		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			if (methodCache.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
			found = list.ToArray();
			methodCache[(type, name)] = found;
			return found;
		}

		static void Invoke(Component target, MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}

		// A message without argument (Awake, Update, Invoke targets...): MonoBehaviours only.
		internal static bool Call(Component c, string name)
		{
			if (!(c is MonoBehaviour)) return false;
			foreach (MethodInfo m in Methods(c.GetType(), name))
				if (m.GetParameters().Length == 0) { Invoke(c, m, null); return true; }
			return false;
		}

		// SendMessage: a one-parameter method that takes the value, else a method without parameters.
		internal static void Send(Component c, string name, object value)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in Methods(c.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; continue; }
				Type pt = ps[0].ParameterType;
				if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) { Invoke(c, m, new object[] { value }); return; }
			}
			if (none != null) Invoke(c, none, null);
		}

		// OnEnable/OnDisable when (enabled and active in the hierarchy) changes, once Awake has run.
		internal static void Refresh(Component c)
		{
			if (c.destroyed || !c.awoken) return;
			bool want = c.go.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).isEnabled);
			if (want == c.onEnabled) return;
			c.onEnabled = want;
			Call(c, want ? "OnEnable" : "OnDisable");
		}

		internal static void HierarchyChanged(GameObject g, bool before)
		{
			if (loading > 0 || g.activeInHierarchy == before) return;
			if (before) Deactivate(g); else Activate(g);
		}

		// The object became active in the hierarchy: Awake (first time) and OnEnable, then its children.
		internal static void Activate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) return;
				if (c.destroyed) continue;
				if (!c.awoken)
				{
					c.awoken = true;
					Call(c, "Awake");
				}
				Refresh(c);
			}
			foreach (Transform child in g.tr.children.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) return;
				if (child.go.selfActive && !child.go.destroyed) Activate(child.go);
			}
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				Refresh(c);
				if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
			}
			foreach (Transform child in g.tr.children.ToArray())
				if (child.go.selfActive && !child.go.destroyed) Deactivate(child.go);
		}

		static void Collect(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (Transform child in g.tr.children) Collect(child.go, all);
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			c.onEnabled = false;
			c.go.components.Remove(c);
			if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
			foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, c)) co.done = true;
			foreach (Invocation i in invokes) if (ReferenceEquals(i.target, c)) i.cancelled = true;
		}

		// OnDisable (if it was enabled and active) then OnDestroy (if Awake ran), children too.
		internal static void DestroyNow(Object obj)
		{
			if (Object.Dead(obj) || obj.dying) return;
			obj.dying = true;
			if (obj is GameObject)
			{
				GameObject g = (GameObject)obj;
				List<GameObject> all = new List<GameObject>();
				Collect(g, all);
				foreach (GameObject x in all)
					foreach (Component c in x.components.ToArray())
						if (c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
				foreach (GameObject x in all)
					foreach (Component c in x.components.ToArray())
						if (c.awoken && !c.destroyed) Call(c, "OnDestroy");
				if ((object)g.tr.parentT != null) g.tr.parentT.children.Remove(g.tr);
				foreach (GameObject x in all)
				{
					foreach (Component c in x.components.ToArray()) Kill(c);
					x.destroyed = true;
					GameObject.live.Remove(x);
				}
			}
			else
			{
				Component c = (Component)obj;
				if (c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
				if (c.awoken) Call(c, "OnDestroy");
				Kill(c);
			}
		}

		// Advances a coroutine if it is due: the scripts only `yield return null`, which waits one frame.
		internal static void Step(Coroutine co)
		{
			if (co.done) return;
			if (co.owner.destroyed) { co.done = true; return; }
			if (co.frame > Time.frame) return;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); more = false; }
			if (!more || co.owner.destroyed) { co.done = true; return; }
			co.frame = inFrame ? Time.frame + 1 : Time.frame;
		}

		static bool Running(MonoBehaviour m)
		{
			return !m.destroyed && m.started && m.isEnabled && m.go.activeInHierarchy;
		}

		internal static void RunFrame()
		{
			inFrame = true;
			try
			{
				MonoBehaviour[] all = behaviours.ToArray();
				foreach (MonoBehaviour m in all)
					if (!m.destroyed && !m.started && m.isEnabled && m.go.activeInHierarchy)
					{
						m.started = true;
						Call(m, "Start");
					}
				foreach (MonoBehaviour m in all) if (Running(m)) Call(m, "Update");

				foreach (Coroutine co in coroutines.ToArray()) Step(co);
				coroutines.RemoveAll(co => co.done);

				foreach (Invocation i in invokes.ToArray())
				{
					if (i.cancelled || i.target.destroyed || Time.now + 1e-5 < i.due) continue;
					if (i.repeat > 0f) i.due += i.repeat; else i.cancelled = true;
					if (!Call(i.target, i.method))
						Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				}
				invokes.RemoveAll(i => i.cancelled || i.target.destroyed);

				foreach (MonoBehaviour m in all) if (Running(m)) Call(m, "LateUpdate");

				Physics.SimulateTriggers();

				Object[] doomed = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in doomed) DestroyNow(o);

				Application.LoadPendingLevel();

				Input.EndFrame();
			}
			finally
			{
				inFrame = false;
				Time.frame++;
				Time.now += Time.deltaTime;
			}
		}
	}
}
