// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour).
// Unity is not rebuilt: this plain version keeps objects and components and lets Engine run their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public HideFlags hideFlags;

		public int GetInstanceID() { return id; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? IsNull(this) : o is Object other && this == other; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object o) { Engine.Destroy(o, 0f); }
		public static void Destroy(Object o, float t) { Engine.Destroy(o, t); }
		public static void DestroyObject(Object o) { Engine.Destroy(o, 0f); }
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, which destroys the object right away
		/// either way; in Unity the flag decides whether assets may be destroyed at all.
		/// </summary>
		public static void DestroyImmediate(Object o, bool allowDestroyingAssets) { Engine.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o) { Engine.KeepOnLoad(o); }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjects(type, false); }
		public static Object[] FindSceneObjectsOfType(Type type) { return Engine.FindObjects(type, false); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool keepOnLoad;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.Register(this);
			AddComponent(typeof(Transform));
			foreach (Type t in components)
				AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool active { get { return activeSelf; } set { Engine.SetActive(this, value); } }
		public void SetActive(bool value) { active = value; }
		public void SetActiveRecursively(bool value)
		{
			active = value;
			foreach (Transform child in transform)
				child.gameObject.SetActiveRecursively(value);
		}

		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.TypeByName(className)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string className)
		{
			return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == className);
		}
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			Engine.Collect(transform, type, includeInactive, found);
			return Engine.TypedArray(found, type);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return (T[])(object)GetComponentsInChildren(typeof(T), includeInactive); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ConstantForce constantForce { get { return GetComponent<ConstantForce>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value, false) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			// The options argument goes unused and the result of Engine.Send is dropped, so with
			// RequireReceiver no error is logged when nothing receives the message, unlike Unity,
			// which logs one.
			Engine.Send(this, methodName, value, false);
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf)
					child.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name) { return Engine.Find(name); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined simply yields an empty array here, and so null from
		/// FindGameObjectWithTag, unlike Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Objects.Where(g => g.activeSelf && g.tag == tag).ToArray(); }
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } }

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public AudioSource audio { get { return owner.audio; } }
		public Animation animation { get { return owner.animation; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Camera camera { get { return owner.camera; } }
		public ConstantForce constantForce { get { return owner.constantForce; } }
		public GUIText guiText { get { return owner.guiText; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }

		// Copy made by Instantiate; engine components with nested state override it.
		internal virtual Component CloneFor(GameObject target)
		{
			Component copy = (Component)MemberwiseClone();
			copy.id = Engine.NewId();
			copy.owner = target;
			return copy;
		}
		// Called once per frame after Update while the object is active (animation and audio advance here).
		internal virtual void Tick(float deltaTime) { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (owner != null && owner.activeSelf && Engine.IsAwake(this))
					Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped; in Unity it only places the script in the editor's Component
		/// menu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum HideFlags { HideAndDontSave = 13 }
	/// <summary>
	/// Only Cube is defined in this stub; Unity's enum also has Sphere, Capsule, Cylinder, Plane
	/// and Quad.
	/// </summary>
	public enum PrimitiveType { Cube = 3 }
}
