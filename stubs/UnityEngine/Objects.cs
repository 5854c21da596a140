// Stand-in for the Unity engine's object model: objects, game objects, components, transforms, behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		private string objectName = string.Empty;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator == (Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode () { return base.GetHashCode(); }
		public override string ToString () { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate (Object original) {
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject can be cloned here, since a component fails the cast, whereas
			// Unity clones that component's object and returns the matching component.
			return Engine.instantiate((GameObject)original);
		}

		public static void Destroy (Object obj) { Engine.destroy(obj, false); }
		public static void DestroyImmediate (Object obj) { Engine.destroy(obj, true); }
		/// <summary>
		/// Does nothing, whereas Unity marks the object to survive scene loads; nothing here ever
		/// unloads a scene.
		/// </summary>
		public static void DontDestroyOnLoad (Object obj) {}

		public static Object FindObjectOfType (Type type) {
			foreach (GameObject obj in Engine.objects.ToArray()) {
				if (!obj.activeInHierarchy) continue;
				Component c = obj.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal readonly int id;
		private bool active = true;
		private readonly Transform trans;

		public string tag = "Untagged";
		public int layer;

		public GameObject (string name, params Type[] types) {
			this.name = name;
			id = Engine.nextId++;
			trans = new Transform();
			attach(trans);
			Engine.objects.Add(this);
			foreach (Type type in types) AddComponent(type);
		}

		internal void attach (Component c) {
			c.owner = this;
			components.Add(c);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Engine.awake(this);
		}

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			attach(c);
			if (activeInHierarchy) Engine.awake(c);
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent (Type type) {
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T> () { return (T)(object)GetComponent(typeof(T)); }

		public T GetComponentInChildren<T> () { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T> () {
			List<T> found = new List<T>();
			collect(trans, found);
			return found.ToArray();
		}

		private static void collect<T> (Transform t, List<T> found) {
			if (!t.gameObject.activeInHierarchy) return;
			found.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());
			foreach (Transform child in t.children) collect(child, found);
		}

		public void SendMessage (string methodName, object value = null) {
			foreach (Component c in components.ToArray()) {
				if (!c.destroyed) Engine.call(c, methodName, value);
			}
		}

		// Finds an active object by name.
		public static GameObject Find (string name) {
			// Matches the name alone, whereas Unity also takes a path such as parent/child, which
			// never matches here.
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public Component GetComponent (Type type) { return owner.GetComponent(type); }
		public T GetComponent<T> () { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T> () { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> () { return owner.GetComponentsInChildren<T>(); }
		public void SendMessage (string methodName, object value = null) { owner.SendMessage(methodName, value); }
	}

	// Positions and scales only: rotations are kept but not applied.
	public sealed class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Transform parent {
			get { return parentTransform; }
			set {
				// As in Unity, the world position and scale are kept.
				Vector3 p = position;
				Vector3 s = lossyScale;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				localScale = value == null ? s : divide(s, value.lossyScale);
			}
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set { localPosition = parentTransform == null ? value : divide(value - parentTransform.position, parentTransform.lossyScale); }
		}

		private static Vector3 divide (Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public Transform GetChild (int index) { return children[index]; }
		/// <summary>
		/// Matches a direct child's name only, whereas Unity also accepts a path down through
		/// grandchildren.
		/// </summary>
		public Transform FindChild (string name) { return children.FirstOrDefault(c => c.name == name); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.startCoroutine(this, routine); }

		public static void print (object message) { Debug.Log(message); }
	}

	public class Coroutine {}

	public class YieldInstruction {}

	public class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	public abstract class PropertyAttribute : Attribute {}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored, so AddComponent never adds the required component here, which Unity
		/// does.
		/// </summary>
		public RequireComponent (Type type) {}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) {}
	}
}
