// Stand-in for the Unity engine's modules: time, input, screen, camera, physics, audio, resources, application, log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float unscaledDeltaTime { get; private set; }

		internal static void reset () {
			time = deltaTime = unscaledDeltaTime = 0;
			timeScale = 1;
		}

		internal static void advance (float seconds) {
			unscaledDeltaTime = seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode { Space, Escape, LeftArrow, RightArrow }

	public struct Touch {
		public Vector2 position;
	}

	/// <summary>Keys and touches are fed by the host; a key's down and up edges last one frame.</summary>
	public static class Input {
		private static HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> downs = new HashSet<KeyCode>();
		private static HashSet<KeyCode> ups = new HashSet<KeyCode>();
		private static List<Touch> touchList = new List<Touch>();

		public static bool GetKeyDown (KeyCode key) { return downs.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return ups.Contains(key); }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }

		public static void SetKey (KeyCode key, bool down) {
			if (down && held.Add(key)) downs.Add(key);
			if (!down && held.Remove(key)) ups.Add(key);
		}

		public static void SetTouches (params Vector2[] positions) {
			touchList = positions.Select(p => new Touch { position = p }).ToList();
		}

		internal static void endFrame () {
			downs.Clear();
			ups.Clear();
		}

		internal static void reset () {
			held.Clear();
			endFrame();
			touchList.Clear();
		}
	}

	public static class Screen {
		/// <summary>
		/// These are fixed values here, whereas in Unity they give the current window's size in
		/// pixels.
		/// </summary>
		public static int width = 1120;
		public static int height = 720;
	}

	/// <summary>An orthographic camera looking down +z; no rendering.</summary>
	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main {
			// The Camera component's enabled flag is not checked here, whereas Unity returns only
			// an enabled camera tagged MainCamera.
			get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		private float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 c = transform.position;
			float vx = (p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f;
			float vy = (p.y - c.y) / (2 * orthographicSize) + 0.5f;
			return new Vector3((rect.x + vx * rect.width) * Screen.width, (rect.y + vy * rect.height) * Screen.height, p.z - c.z);
		}

		public Ray ScreenPointToRay (Vector3 s) {
			Vector3 c = transform.position;
			float vx = (s.x / Screen.width - rect.x) / rect.width - 0.5f;
			float vy = (s.y / Screen.height - rect.y) / rect.height - 0.5f;
			return new Ray(new Vector3(c.x + vx * 2 * orthographicSize * aspect, c.y + vy * 2 * orthographicSize, c.z), Vector3.forward);
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>The nearest enabled box within the distance on the mask's layers; boxes the ray starts in are passed over.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = -1) {
			hit = new RaycastHit();
			bool found = false;
			foreach (Collider c in Engine.colliders()) {
				// The default mask of -1 takes in every layer here, including layer 2, which
				// Unity's default raycast layers leave out.
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				if (enter(c.bounds, ray, out t) && t <= distance) {
					distance = t;
					hit = new RaycastHit { point = ray.origin + ray.direction * t, collider = c };
					found = true;
				}
			}
			return found;
		}

		private static bool enter (Bounds b, Ray ray, out float t) {
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { b.min.x, b.min.y, b.min.z };
			float[] max = { b.max.x, b.max.y, b.max.z };
			bool inside = true;
			for (int i = 0; i < 3; i++) {
				inside &= min[i] < o[i] && o[i] < max[i];
				if (d[i] == 0) {
					if (o[i] < min[i] || o[i] > max[i]) { t = 0; return false; }
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			t = near;
			return !inside && near <= far && near >= 0;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				Vector3 world = Vector3.Scale(size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.position + Vector3.Scale(center, s), world);
			}
		}
	}

	public class AudioClip : Object {}

	/// <summary>Plays nothing; keeps whether it plays.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Pause, even with no clip or a non-looping clip that would
		/// have ended, where Unity would report false.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void Pause () { isPlaying = false; }
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	/// <summary>Prefabs that the host registers, and the files in Resources/ next to the program.</summary>
	public static class Resources {
		public static Object Load (string path) {
			GameObject prefab;
			if (Engine.prefabs.TryGetValue(path, out prefab)) return prefab;
			return Load(path, typeof(TextAsset));
		}

		public static Object Load (string path, Type type) {
			if (type == typeof(GameObject)) return Load(path);
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			if (type == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path) };
			if (type == typeof(TextAsset)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			return null;
		}
	}

	public static class Application {
		private static string dataPath;

		/// <summary>Where saves are kept; the host or a test may point it elsewhere.</summary>
		public static string persistentDataPath {
			get { return dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Game"); }
			set { dataPath = value; }
		}

		public static AsyncOperation LoadLevelAdditiveAsync (string name) { return Engine.loadScene(name); }
		public static void Quit () { Engine.quit(); }
		/// <summary>
		/// Prints the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogError (object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Draws nothing, whereas Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end) {}
	}
}
