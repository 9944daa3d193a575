// Stand-in for the Unity player loop. Not part of Unity's API: the small public driver that the host and the
// tests use (register and load scenes, hold keys, step frames); the rest is internal plumbing for the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly HashSet<Component> awakened = new HashSet<Component>(ReferenceEqualityComparer.Instance);
		static readonly HashSet<Component> started = new HashSet<Component>(ReferenceEqualityComparer.Instance);
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, List<KeyValuePair<string, float>>> bindings = new Dictionary<string, List<KeyValuePair<string, float>>>();
		static int loading;
		static int pendingLevel = -1;
		static AsyncOperation pendingOperation;
		static float fixedAccumulator;

		// Frame length of the simulated player (seconds of unscaled time per frame).
		public const float FrameTime = 0.02f;
		public static Action<LogType, string> Log;
		public static bool QuitRequested { get; internal set; }

		internal static int NewId() { return ++lastId; }
		static int lastId = 1 << 20;

		// ---- driver -------------------------------------------------------------------------------------

		public static void Reset()
		{
			unloading = true;
			foreach (GameObject go in Objects.ToArray())
				DestroyNow(go);
			unloading = false;
			Objects.Clear();
			awakened.Clear();
			changes++;
			started.Clear();
			pendingAwake.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			scenes.Clear();
			resources.Clear();
			bindings.Clear();
			Input.Reset();
			Physics.ResetWorld();
			loading = 0;
			pendingLevel = -1;
			pendingOperation = null;
			fixedAccumulator = 0f;
			QuitRequested = false;
			Time.Reset();
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
		}

		public static void AddScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }
		// An asset the scripts load with Resources.Load, by its path under a Resources folder.
		public static void AddResource(string path, Object asset) { resources[path] = asset; }
		internal static Object LoadResource(string path) { Object o; return resources.TryGetValue(path, out o) ? o : null; }

		// A key feeds a virtual button (value 0) or adds value to a virtual axis.
		public static void Bind(string key, string input, float axisValue)
		{
			List<KeyValuePair<string, float>> list;
			if (!bindings.TryGetValue(key, out list))
				bindings[key] = list = new List<KeyValuePair<string, float>>();
			list.Add(new KeyValuePair<string, float>(input, axisValue));
		}

		// The keys held during the next frames, until changed.
		public static void Hold(params string[] keys)
		{
			var buttons = new Dictionary<string, float>();
			foreach (string key in keys)
			{
				List<KeyValuePair<string, float>> list;
				if (!bindings.TryGetValue(key, out list))
					continue;
				foreach (var b in list)
				{
					float v;
					buttons.TryGetValue(b.Key, out v);
					buttons[b.Key] = Mathf.Clamp(v + b.Value, -1f, 1f);
				}
			}
			Input.Feed(keys, buttons);
		}

		// Builds objects as a scene load does: Awake runs after the whole build, in creation order.
		public static void Build(Action build)
		{
			loading++;
			try
			{
				build();
			}
			finally
			{
				loading--;
			}
			if (loading == 0)
				AwakePending();
		}

		// A built object and its children taken out of the scene as a prefab asset: no message, physics or lookup reaches
		// them, and Instantiate copies them into the scene active.
		public static void Asset(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				Objects.RemoveAll(x => ReferenceEquals(x, t.gameObject));
				pendingAwake.RemoveAll(c => ReferenceEquals(c.owner, t.gameObject));
				t.gameObject.activeSelf = true;
			}
			changes++;
		}

		public static void LoadLevel(int index)
		{
			KeyValuePair<string, Action> scene;
			if (!scenes.TryGetValue(index, out scene))
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			unloading = true;
			foreach (GameObject go in Objects.ToArray())
				if (!go.transform.root.gameObject.keepOnLoad)
					DestroyNow(go);
			unloading = false;
			Objects.RemoveAll(g => g.destroyed);
			Application.loadedLevel = index;
			Application.loadedLevelName = scene.Key;
			Time.levelLoaded = Time.time;
			Build(scene.Value);
		}

		internal static void RequestLoad(int index, AsyncOperation operation)
		{
			if (!scenes.ContainsKey(index))
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = index;
			pendingOperation = operation;
		}
		internal static int SceneIndex(string name)
		{
			foreach (var s in scenes)
				if (s.Value.Key == name)
					return s.Key;
			return -1;
		}
		internal static bool IsLoading { get { return pendingLevel >= 0; } }

		// Runs one frame: Start, FixedUpdate and physics, Update, coroutines, animation, LateUpdate, OnGUI, destroys, level load.
		public static void Frame()
		{
			Time.BeginFrame(FrameTime);
			Input.BeginFrame();
			StartPending();
			fixedAccumulator += FrameTime * Time.timeScale;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				foreach (Component c in AllBehaviours(true))
					Call(c, "FixedUpdate", null);
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			StartPending();
			foreach (Component c in AllBehaviours(true))
				Call(c, "Update", null);
			ResumeCoroutines();
			foreach (GameObject go in Objects.ToArray())
				if (go.activeSelf && !go.destroyed)
					foreach (Component c in go.components.ToArray())
						if (!(c is Behaviour) || ((Behaviour)c).enabled)
							c.Tick(Time.deltaTime);
			foreach (Component c in AllBehaviours(true))
				Call(c, "LateUpdate", null);
			foreach (Component c in AllBehaviours(true))
				Call(c, "OnGUI", null);
			Render();
			DestroyDue();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				AsyncOperation op = pendingOperation;
				pendingLevel = -1;
				pendingOperation = null;
				LoadLevel(level);
				if (op != null)
					op.isDone = true;
			}
		}

		// Each enabled camera's scripts get OnPreRender, OnRenderImage and OnPostRender; nothing is drawn.
		static void Render()
		{
			foreach (Camera cam in FindObjects(typeof(Camera), false))
			{
				if (!cam.enabled)
					continue;
				foreach (Component c in cam.gameObject.components.ToArray())
				{
					if (!(c is MonoBehaviour) || !((Behaviour)c).enabled || c.destroyed)
						continue;
					Call(c, "OnPreRender", null);
					MethodInfo image = c.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (image != null)
						Run(() => image.Invoke(c, new object[] { new RenderTexture(Screen.width, Screen.height, 24), cam.targetTexture }));
					Call(c, "OnPostRender", null);
				}
			}
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++)
				Frame();
		}

		// ---- objects ------------------------------------------------------------------------------------

		internal static void Register(GameObject go) { Objects.Add(go); changes++; }

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type) && go.components.Count > 0)
				return go.transform;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(req.type) == null)
					AddComponent(go, req.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			changes++;
			if (c is MonoBehaviour)
				Deserializer.FillDefaults(c);
			if (loading > 0)
				pendingAwake.Add(c);
			else if (go.activeSelf)
				Awake(c);
			return c;
		}

		static void Awake(Component c)
		{
			if (c.destroyed || !awakened.Add(c))
				return;
			changes++;
			Call(c, "Awake", null);
			if (!c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled))
				Call(c, "OnEnable", null);
		}

		static void AwakePending()
		{
			while (pendingAwake.Count > 0)
			{
				Component[] list = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (Component c in list)
					if (!c.destroyed && c.owner.activeSelf)
						Awake(c);
			}
		}

		internal static bool IsAwake(Component c) { return awakened.Contains(c); }

		/// <summary>
		/// Only this object's own components get Awake, OnEnable or OnDisable here, and only their
		/// coroutines stop. In Unity, changing an object's active state also reaches every child
		/// under it. Here the children's scripts get no message and keep updating, because the
		/// behaviour list checks each object's own activeSelf.
		/// </summary>
		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelf == value)
				return;
			go.activeSelf = value;
			changes++;
			if (loading > 0)
				return;
			foreach (Component c in go.components.ToArray())
			{
				if (value && !awakened.Contains(c))
					Awake(c);
				else if (c is Behaviour && ((Behaviour)c).enabled)
					Call(c, value ? "OnEnable" : "OnDisable", null);
			}
			if (!value)
				coroutines.RemoveAll(r => r.owner.owner == go);
		}

		internal static void KeepOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		internal static void Destroy(Object o, float delay)
		{
			if ((object)o != null)
				pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		static void DestroyDue()
		{
			var due = pendingDestroy.Where(p => p.Value <= Time.time).ToList();
			pendingDestroy.RemoveAll(p => due.Contains(p));
			foreach (var p in due)
				DestroyNow(p.Key);
		}

		// While a whole scene goes, each object is not taken out of the lists one by one.
		static bool unloading;

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed)
				return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = o as Component;
				if (c == null)
				{
					o.destroyed = true;
					return;
				}
				// Destroying a Transform removes the whole object in this stub. Unity refuses to
				// destroy a Transform component and logs an error instead.
				if (c is Transform)
				{
					DestroyNow(c.gameObject);
					return;
				}
				// Only OnDestroy is sent, here and when a whole object goes. Unity sends OnDisable
				// before OnDestroy to an enabled script on an active object, and this stub never
				// does.
				if (awakened.Contains(c))
					Call(c, "OnDestroy", null);
				RemoveComponent(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray())
				if (awakened.Contains(c) && !(c is Transform))
					Call(c, "OnDestroy", null);
			foreach (Component c in go.components.ToArray())
				RemoveComponent(c);
			if (!unloading)
				go.transform.parent = null;
			go.destroyed = true;
			if (!unloading)
				Objects.RemoveAll(x => ReferenceEquals(x, go));
		}

		static void RemoveComponent(Component c)
		{
			c.destroyed = true;
			if (!(c is Transform))
				c.owner.components.RemoveAll(x => ReferenceEquals(x, c));
			awakened.Remove(c);
			changes++;
			started.Remove(c);
			pendingAwake.RemoveAll(x => ReferenceEquals(x, c));
			coroutines.RemoveAll(r => r.owner == c);
			if (c is Collider || c is Rigidbody)
				Physics.Forget(c);
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string trimmed = name.TrimStart('/');
				int slash = trimmed.IndexOf('/');
				string first = slash < 0 ? trimmed : trimmed.Substring(0, slash);
				foreach (GameObject go in Objects)
				{
					if (go.name != first || !go.activeSelf || (name.StartsWith("/") && go.transform.parent != null))
						continue;
					if (slash < 0)
						return go;
					Transform t = go.transform.Find(trimmed.Substring(slash + 1));
					if (t != null && t.gameObject.activeSelf)
						return t.gameObject;
				}
				return null;
			}
			return Objects.FirstOrDefault(g => g.activeSelf && g.name == name);
		}

		internal static Object[] FindObjects(Type type, bool includeInactive)
		{
			IEnumerable<Object> found;
			if (type == typeof(GameObject))
				found = Objects.Where(g => includeInactive || g.activeSelf);
			else
				found = Objects.Where(g => includeInactive || g.activeSelf)
					.SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed);
			Object[] list = found.ToArray();
			Array typed = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), list.Length);
			Array.Copy(list, typed, list.Length);
			return (Object[])typed;
		}

		internal static Component[] TypedArray(IEnumerable<Component> items, Type type)
		{
			Component[] list = items.ToArray();
			if (!typeof(Component).IsAssignableFrom(type))
				return list;
			Array typed = Array.CreateInstance(type, list.Length);
			Array.Copy(list, typed, list.Length);
			return (Component[])typed;
		}

		internal static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !t.gameObject.activeSelf)
				return;
			found.AddRange(t.gameObject.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
			foreach (Transform child in t.children)
				Collect(child, type, includeInactive, found);
		}

		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

		internal static Type TypeByName(string name)
		{
			Type found;
			if (!typesByName.TryGetValue(name, out found))
				typesByName[name] = found = FindType(name);
			return found;
		}

		static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if ((t.FullName == name || t.FullName == "UnityEngine." + name) && typeof(Component).IsAssignableFrom(t))
						return t;
			return null;
		}

		// ---- Instantiate ---------------------------------------------------------------------------------

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var originals = new List<Component>();
			loading++;
			GameObject copy;
			try
			{
				copy = CloneObject(source, null, map, originals);
				foreach (Component c in originals)
					Deserializer.CopyFields(c, (Component)map[c], map);
			}
			finally
			{
				loading--;
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			if (loading == 0)
				AwakePending();
			return map[original];
		}

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> originals)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			copy.components.Clear();
			foreach (Component c in source.components)
			{
				Component cc = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType(), true) : c.CloneFor(copy);
				cc.owner = copy;
				cc.destroyed = false;
				copy.components.Add(cc);
				map[c] = cc;
				originals.Add(c);
				pendingAwake.Add(cc);
			}
			copy.transform.parentTransform = parent;
			if (parent != null)
				parent.children.Add(copy.transform);
			foreach (Transform child in source.transform.children)
				CloneObject(child.gameObject, copy.transform, map, originals);
			return copy;
		}

		// ---- messages -----------------------------------------------------------------------------------

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			var key = (type, name);
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found))
				return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
			return methodCache[key] = list.ToArray();
		}

		// Calls a message method on one component; true when it has one.
		internal static bool Call(Component c, string name, object value)
		{
			if (!(c is MonoBehaviour))
				return false;
			MethodInfo[] methods = Methods(c.GetType(), name);
			if (methods.Length == 0)
				return false;
			MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == (value == null ? 0 : 1)
				&& (value == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(value))) ?? methods[0];
			object result = Run(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }));
			if (result is IEnumerator && (name == "Start" || name.StartsWith("On")))
				StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			return true;
		}

		// As in Unity, an exception in a script's message is logged and the frame goes on.
		static object Run(Func<object> call)
		{
			try
			{
				return call();
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
				return null;
			}
		}

		// SendMessage: every script on the object, also disabled ones.
		internal static bool Send(GameObject go, string name, object value, bool activeOnly)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && (!activeOnly || go.activeSelf))
					received |= Call(c, name, value);
			return received;
		}

		// The awake behaviours of active objects, listed anew only when objects or components came, went or changed state.
		static int changes, listedAt = -1;
		static List<Component> behaviours;
		static IEnumerable<Component> AllBehaviours(bool enabledOnly = false)
		{
			if (listedAt != changes)
			{
				behaviours = Objects.Where(g => g.activeSelf && !g.destroyed).SelectMany(g => g.components)
					.Where(c => c is MonoBehaviour && !c.destroyed && awakened.Contains(c)).ToList();
				listedAt = changes;
			}
			return behaviours.Where(c => !enabledOnly || ((Behaviour)c).enabled).ToList();
		}

		static void StartPending()
		{
			foreach (Component c in AllBehaviours(true))
				if (!c.destroyed && c.owner.activeSelf && ((Behaviour)c).enabled && started.Add(c))
					Call(c, "Start", null);
		}

		// ---- coroutines ---------------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (routine == null)
			{
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more = (bool)(Run(() => co.routine.MoveNext()) ?? false);
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			co.waitFor = co.routine.Current;
			if (co.waitFor is WaitForSeconds)
				co.resumeAt = Time.time + ((WaitForSeconds)co.waitFor).seconds;
			else if (co.waitFor is IEnumerator)
				co.waitFor = StartCoroutine(co.owner, (IEnumerator)co.waitFor);
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co))
					continue;
				object w = co.waitFor;
				bool ready;
				// Any yield value other than these three, null included, counts as ready at once.
				// So a coroutine started during Update or Start that yields null is stepped again
				// later in the same frame, whereas Unity resumes it only in the next frame.
				if (w is WaitForSeconds)
					ready = Time.time >= co.resumeAt;
				else if (w is Coroutine)
					ready = ((Coroutine)w).done;
				else if (w is AsyncOperation)
					ready = ((AsyncOperation)w).isDone;
				else
					ready = true;
				if (ready)
					Advance(co);
			}
		}
	}
}
