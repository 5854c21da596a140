// Stand-in for the Unity player loop: frames, messages by name, coroutines, trigger contacts, prefabs and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static int nextId;
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		private static List<Routine> routines = new List<Routine>();
		private static List<Object> doomed = new List<Object>();
		private static List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
		private static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
		private static double fixedTime;
		private static int frameCount;

		/// <summary>Exceptions thrown by scripts since the last reset.</summary>
		public static int Errors { get; private set; }

		/// <summary>Set by Application.Quit; the host ends when it sees it.</summary>
		public static bool QuitRequested { get; private set; }

		private class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public float until;
			public int frame;
		}

		/// <summary>Ends the world as a quit would and starts an empty one at time 0.</summary>
		public static void Reset () {
			broadcast("OnApplicationQuit");
			objects = new List<GameObject>();
			prefabs.Clear();
			scenes.Clear();
			routines = new List<Routine>();
			doomed = new List<Object>();
			loads = new List<KeyValuePair<string, AsyncOperation>>();
			contacts = new HashSet<Tuple<Collider, Collider>>();
			fixedTime = 0;
			frameCount = 0;
			QuitRequested = false;
			Errors = 0;
			Time.reset();
			Input.reset();
		}

		/// <summary>Takes the object and its children out of the scene and serves it to Resources.Load.</summary>
		public static void RegisterPrefab (string path, GameObject prefab) {
			foreach (Transform t in prefab.GetComponentsInChildren<Transform>()) objects.Remove(t.gameObject);
			prefabs[path] = prefab;
		}

		public static void RegisterScene (string name, Action build) { scenes[name] = build; }

		internal static AsyncOperation loadScene (string name) {
			AsyncOperation op = new AsyncOperation();
			loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		internal static void quit () {
			broadcast("OnApplicationQuit");
			QuitRequested = true;
		}

		/// <summary>Runs one frame of the given length in seconds.</summary>
		public static void Frame (float seconds) {
			frameCount++;
			Time.advance(seconds);
			foreach (KeyValuePair<string, AsyncOperation> load in loads.ToArray()) {
				loads.Remove(load);
				scenes[load.Key]();
				load.Value.isDone = true;
			}
			runStarts();
			fixedTime += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			// Nothing caps the number of steps here, unlike Unity's Time.maximumDeltaTime, so one
			// long frame runs FixedUpdate and the trigger check many times in a row.
			while (fixedTime >= Time.fixedDeltaTime - 1e-6) {
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				broadcast("FixedUpdate");
				triggers();
			}
			Time.deltaTime = frameDelta;
			runStarts();
			broadcast("Update");
			resumeRoutines();
			broadcast("LateUpdate");
			foreach (Object obj in doomed.ToArray()) destroy(obj, true);
			doomed.Clear();
			Input.endFrame();
		}

		// Lazy, so each behaviour is checked just before it is called.
		private static IEnumerable<MonoBehaviour> behaviours () {
			foreach (GameObject obj in objects.ToArray()) {
				foreach (Component c in obj.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && b.enabled && obj.activeInHierarchy) yield return b;
				}
			}
		}

		private static void runStarts () {
			foreach (MonoBehaviour b in behaviours()) {
				if (b.started) continue;
				b.started = true;
				call(b, "Start");
			}
		}

		private static void broadcast (string message) {
			foreach (MonoBehaviour b in behaviours()) {
				if (b.started || message == "OnApplicationQuit") call(b, message);
			}
		}

		internal static void awake (GameObject obj) {
			foreach (MonoBehaviour b in obj.GetComponentsInChildren<MonoBehaviour>()) awake(b);
		}

		internal static void awake (Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			// Unity follows Awake with OnEnable, but no OnEnable or OnDisable message is ever sent
			// here.
			call(b, "Awake");
		}

		// Finds a method by name on the component's class or any base class, private ones included.
		private static MethodInfo method (Type type, string name) {
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methods[key] = found;
			}
			return found;
		}

		internal static void call (Component c, string name, object value = null) {
			MethodInfo m = method(c.GetType(), name);
			// A missing method is passed over silently, whereas Unity's SendMessage by default
			// logs an error when no component on the object has it.
			if (m == null) return;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value is IConvertible && ps[0].ParameterType.IsPrimitive ? Convert.ChangeType(value, ps[0].ParameterType) : value };
			try {
				object result = m.Invoke(c, args);
				if (result is IEnumerator) startCoroutine((MonoBehaviour)c, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				// As in Unity, a script's exception is logged and the frame goes on.
				Errors++;
				Debug.LogError(e.InnerException);
			}
		}

		internal static Coroutine startCoroutine (MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			if (step(r)) routines.Add(r);
			return new Coroutine();
		}

		private static bool step (Routine r) {
			try {
				if (!r.body.MoveNext()) return false;
			} catch (Exception e) {
				Errors++;
				Debug.LogError(e);
				return false;
			}
			r.wait = r.body.Current;
			r.frame = frameCount;
			WaitForSeconds w = r.wait as WaitForSeconds;
			if (w != null) r.until = Time.time + w.seconds;
			return true;
		}

		private static void resumeRoutines () {
			foreach (Routine r in routines.ToArray()) {
				// Only a destroyed owner ends a coroutine here, whereas Unity also stops an
				// object's coroutines when the object is deactivated.
				if (r.owner == null) {
					routines.Remove(r);
					continue;
				}
				bool ready;
				if (r.wait is WaitForSeconds) ready = Time.time >= r.until;
				else if (r.wait is AsyncOperation) ready = ((AsyncOperation)r.wait).isDone;
				else if (r.wait is WWW) ready = ((WWW)r.wait).isDone;
				else ready = r.frame < frameCount;
				if (ready && !step(r)) routines.Remove(r);
			}
		}

		internal static IEnumerable<Collider> colliders () {
			foreach (GameObject obj in objects.ToArray()) {
				if (!obj.activeInHierarchy) continue;
				foreach (Component c in obj.components.ToArray()) {
					Collider col = c as Collider;
					if (col != null && col.enabled && !col.destroyed) yield return col;
				}
			}
		}

		// OnTriggerEnter and OnTriggerExit go to both objects when two boxes, one a trigger, start or stop overlapping.
		private static void triggers () {
			// Unity sends trigger messages only when one of the two objects has a Rigidbody, and
			// it also sends OnTriggerStay; here any two boxes where one is a trigger will do, and
			// no stay message is ever sent.
			Collider[] all = colliders().ToArray();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Length; i++) {
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.gameObject == b.gameObject || a.transform.parent == b.transform || b.transform.parent == a.transform) continue;
					if (overlap(a.bounds, b.bounds)) now.Add(a.gameObject.id < b.gameObject.id ? Tuple.Create(a, b) : Tuple.Create(b, a));
				}
			}
			foreach (Tuple<Collider, Collider> pair in now) {
				if (contacts.Contains(pair)) continue;
				pair.Item1.SendMessage("OnTriggerEnter", pair.Item2);
				pair.Item2.SendMessage("OnTriggerEnter", pair.Item1);
			}
			foreach (Tuple<Collider, Collider> pair in contacts) {
				if (now.Contains(pair) || pair.Item1 == null || pair.Item2 == null) continue;
				pair.Item1.SendMessage("OnTriggerExit", pair.Item2);
				pair.Item2.SendMessage("OnTriggerExit", pair.Item1);
			}
			contacts = now;
		}

		private static bool overlap (Bounds a, Bounds b) {
			const float touch = 1e-4f;
			return a.min.x + touch < b.max.x && b.min.x + touch < a.max.x
				&& a.min.y + touch < b.max.y && b.min.y + touch < a.max.y
				&& a.min.z + touch < b.max.z && b.min.z + touch < a.max.z;
		}

		// Deep copy of a hierarchy; fields that point inside the original point to the copy.
		internal static GameObject instantiate (GameObject original) {
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = copyTree(original.transform, null, map).gameObject;
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToArray()) {
				if (pair.Key is Component && !(pair.Key is Transform)) copyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			if (copy.activeInHierarchy) awake(copy);
			return copy;
		}

		private static Transform copyTree (Transform source, Transform parent, Dictionary<object, object> map) {
			GameObject obj = source.gameObject;
			GameObject copy = new GameObject(obj.name);
			copy.tag = obj.tag;
			copy.layer = obj.layer;
			copy.SetActive(obj.activeSelf);
			map[obj] = copy;
			map[source] = copy.transform;
			if (parent != null) {
				copy.transform.parent = parent;
			}
			copy.transform.localPosition = source.localPosition;
			copy.transform.localScale = source.localScale;
			copy.transform.localEulerAngles = source.localEulerAngles;
			foreach (Component c in obj.components) {
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				copy.attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.children) copyTree(child, copy.transform, map);
			return copy.transform;
		}

		private static void copyFields (Component source, Component target, Dictionary<object, object> map) {
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType) {
				// Every instance field is copied, private and unserialized ones too, whereas
				// Unity's Instantiate clones only serialized fields; lists and arrays of
				// non-Object types keep pointing at the original's instance.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (t == typeof(MonoBehaviour)) continue;
					object value = f.GetValue(source);
					Array array = value as Array;
					if (array != null && value is Object[]) {
						Array copied = (Array)array.Clone();
						for (int i = 0; i < copied.Length; i++) copied.SetValue(repoint(copied.GetValue(i), map), i);
						value = copied;
					}
					f.SetValue(target, repoint(value, map));
				}
			}
		}

		private static object repoint (object value, Dictionary<object, object> map) {
			object copy;
			return value != null && map.TryGetValue(value, out copy) ? copy : value;
		}

		internal static void destroy (Object obj, bool now) {
			if ((object)obj == null || obj.destroyed) return;
			if (!now) {
				doomed.Add(obj);
				return;
			}
			// Unity sends OnDestroy, and OnDisable to enabled behaviours, before an object goes;
			// here neither message is sent and the parts are only flagged.
			GameObject go = obj as GameObject;
			if (go == null) {
				obj.destroyed = true;
				((Component)obj).gameObject.components.Remove((Component)obj);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) destroy(child.gameObject, true);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}
	}
}
