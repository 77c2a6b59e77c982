// Stand-in for the Unity engine (UnityEngine), which cannot be had here: a plain replacement with the
// members that the game's scripts call, a small scene of objects with Unity's lifecycle, and the
// Player class that the host uses in place of Unity's player loop. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What the Unity player does between frames: Start before the next frame, FixedUpdate each step.</summary>
	public static class Player
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();

		/// <summary>Unloads the scene: its active objects get OnDisable, as when Unity unloads one.</summary>
		public static void Reset()
		{
			foreach (GameObject root in roots.ToList())
				root.SetActive(false);
			roots.Clear();
			pendingStarts.Clear();
		}

		public static IEnumerable<GameObject> AllObjects()
		{
			Stack<GameObject> stack = new Stack<GameObject>(Enumerable.Reverse(roots.ToList()));
			while (stack.Count > 0)
			{
				GameObject go = stack.Pop();
				yield return go;
				for (int i = go.transform.childCount - 1; i >= 0; i--)
					stack.Push(go.transform.GetChild(i).gameObject);
			}
		}

		public static void Frame()
		{
			while (pendingStarts.Count > 0)
			{
				MonoBehaviour mb = pendingStarts[0];
				pendingStarts.RemoveAt(0);
				if (mb.started || !mb.gameObject.activeInHierarchy)
					continue;
				mb.started = true;
				if (mb.Invoke("Start") is IEnumerator routine)
					mb.StartCoroutine(routine);
			}
		}

		public static void FixedStep()
		{
			Frame();
			foreach (GameObject go in AllObjects().Where(o => o.activeInHierarchy).ToList())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
					mb.Invoke("FixedUpdate");
		}

		/// <summary>The app leaves the foreground and comes back: OnApplicationPause(true), then (false), to each active behaviour.</summary>
		public static void Pause()
		{
			foreach (bool pause in new[] { true, false })
				foreach (GameObject go in AllObjects().Where(o => o.activeInHierarchy).ToList())
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
					{
						MethodInfo m = mb.GetType().GetMethod("OnApplicationPause", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
						if (m != null)
							m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, new object[] { pause }, null);
					}
		}
	}

	public class Component
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Nothing reads this flag. Clearing it calls no OnDisable and stops neither Start nor
		/// FixedUpdate, whereas Unity calls OnDisable and skips both for a disabled behaviour.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		internal object Invoke(string method)
		{
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return m == null ? null : m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Invoke("Awake");
			}
			if (!gameObject.activeInHierarchy)
				return;
			Invoke("OnEnable");
			if (!started)
				Player.pendingStarts.Add(this);
		}

		/// <summary>
		/// Runs the routine to its end inside this call, passing over every yielded value,
		/// WaitForSeconds included; Unity instead resumes a coroutine across later frames.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
				if (routine.Current is IEnumerator inner)
					StartCoroutine(inner);
			}
		}
	}

	public class GameObject
	{
		public string name;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform(this);
			Player.roots.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null ? Player.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				HierarchyActivationChanged(!was);
		}

		internal void HierarchyActivationChanged(bool nowActive)
		{
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
			{
				if (nowActive)
					mb.Activate();
				else
					mb.Invoke("OnDisable");
			}
			foreach (Transform child in transform.children.ToList())
			{
				if (child.gameObject.activeSelf)
					child.gameObject.HierarchyActivationChanged(nowActive);
			}
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() where T : class
		{
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T) AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component) Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy && c is MonoBehaviour mb)
				mb.Activate();
			return c;
		}

		/// <summary>Calls the named method, private too, on each of this object's components.</summary>
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToList())
			{
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null)
					continue;
				received = true;
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
			if (!received)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>An active object by name, or by a path of names from a root ("/UI Root/Camera").</summary>
		public static GameObject Find(string name)
		{
			if (!name.Contains("/"))
				return Player.AllObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
			string[] parts = name.TrimStart('/').Split('/');
			GameObject go = Player.roots.FirstOrDefault(o => o.name == parts[0] && o.activeSelf);
			for (int i = 1; i < parts.Length && go != null; i++)
			{
				Transform child = go.transform.children.FirstOrDefault(t => t.name == parts[i] && t.gameObject.activeSelf);
				go = child == null ? null : child.gameObject;
			}
			return go;
		}

		/// <summary>
		/// A copy of the original with its components, field values and children; references inside the
		/// original point at the copy's own objects.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			// Every field of each component is copied, private ones too, and a list held in a
			// field stays the same list in the copy. Unity copies only serialized fields and gives
			// the copy its own list.
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(original, null, map);
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (!(pair.Key is Component))
					continue;
				for (Type t = pair.Key.GetType(); t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(pair.Key);
						if (value != null && map.TryGetValue(value, out object mapped))
							value = mapped;
						f.SetValue(pair.Value, value);
					}
				}
				if (pair.Value is MonoBehaviour mb)
					mb.awoken = mb.started = false;
			}
			copy.SetActive(original.activeSelf);
			return copy;
		}

		private static GameObject CopyTree(GameObject original, GameObject parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.active = false;
			if (parent != null)
			{
				copy.transform.parent = parent.transform;
				copy.active = original.activeSelf;
			}
			// A root copy takes the original's local position as its world position. Unity places
			// the copy at the original's world position.
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.rotation = original.transform.rotation;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components)
			{
				Component cc = (Component) Activator.CreateInstance(c.GetType());
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in original.transform.children)
				CopyTree(child.gameObject, copy, map);
			return copy;
		}

		/// <summary>
		/// Takes effect at once and calls no OnDestroy. Unity's Object.Destroy acts at the end of
		/// the frame and calls OnDestroy.
		/// </summary>
		internal void Destroy()
		{
			if (activeInHierarchy)
				HierarchyActivationChanged(false);
			transform.parent = null;
			Player.roots.Remove(this);
		}
	}

	public class Transform
	{
		public readonly GameObject gameObject;
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		internal Transform(GameObject go)
		{
			gameObject = go;
		}

		public string name { get { return gameObject.name; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				bool was = gameObject.activeInHierarchy;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				else
					Player.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				else
					Player.roots.Add(gameObject);
				if (was != gameObject.activeInHierarchy)
					gameObject.HierarchyActivationChanged(!was);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>A child by name or by a path of names, inactive too.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		/// <summary>
		/// Only the parent's position is added to localPosition, so a parent's rotation neither
		/// turns nor moves its children here, while Unity applies it.
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Moves in this object's own space, or in world space with Space.World.</summary>
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.World ? translation : rotation * translation);
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float) Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : zero; } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0) { }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public float magnitude { get { return (float) Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static float Angle(Vector3 from, Vector3 to)
		{
			double denominator = Math.Sqrt((double) from.magnitude * from.magnitude * to.magnitude * to.magnitude);
			if (denominator < 1e-15)
				return 0f;
			double dot = Math.Clamp((from.x * to.x + from.y * to.y + from.z * to.z) / denominator, -1.0, 1.0);
			return (float) (Math.Acos(dot) * 180.0 / Math.PI);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 v && this == v; }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		/// <summary>Rotation about z, then x, then y, in degrees, as Unity orders them.</summary>
		public static Quaternion Euler(Vector3 euler)
		{
			Func<float, float> half = d => (float) (d * Math.PI / 360.0);
			Quaternion qx = new Quaternion(MathF.Sin(half(euler.x)), 0, 0, MathF.Cos(half(euler.x)));
			Quaternion qy = new Quaternion(0, MathF.Sin(half(euler.y)), 0, MathF.Cos(half(euler.y)));
			Quaternion qz = new Quaternion(0, 0, MathF.Sin(half(euler.z)), MathF.Cos(half(euler.z)));
			return qy * qx * qz;
		}

		/// <summary>Normalised linear interpolation along the shorter way, t clamped to 0..1.</summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1f : 1f;
			Quaternion q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
			float m = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public Vector3 eulerAngles
		{
			get
			{
				// Only the z angle comes out; x and y are always 0, unlike Unity, which returns
				// all three.
				float zAngle = MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (y * y + z * z)) * 180f / MathF.PI;
				return new Vector3(0, 0, zAngle < 0 ? zAngle + 360f : zAngle);
			}
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public enum Space
	{
		World,
		Self
	}

	public static class Mathf
	{
		public static float Sign(float f)
		{
			return f >= 0f ? 1f : -1f;
		}

		/// <summary>Whether two floats differ by no more than rounding: a millionth of the larger.</summary>
		public static bool Approximately(float a, float b)
		{
			// There is no absolute floor, so a nonzero value is never approximately equal to 0
			// here. Unity also accepts a difference below a tiny fixed tolerance.
			return Math.Abs(a - b) <= 1e-6f * Math.Max(Math.Abs(a), Math.Abs(b));
		}
	}

	public struct Color
	{
		/// <summary>
		/// Gives the all-zero colour, transparent black, not Unity's opaque blue (0, 0, 1, 1).
		/// </summary>
		public static Color blue { get { return new Color(); } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
	}

	/// <summary>A phone's screen; a test may change it.</summary>
	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
		public static float dpi = 420f;
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>Chosen by the host; each test takes a fresh folder.</summary>
		public static string persistentDataPath = Directory.GetCurrentDirectory();
		public static string streamingAssetsPath = AppContext.BaseDirectory;
		public static bool quitRequested;

		public static void Quit()
		{
			// Only sets a flag and prints, and the program keeps running, whereas Unity closes the
			// player.
			quitRequested = true;
			Debug.Log("Application.Quit");
		}
	}

	/// <summary>Kept in a file in persistentDataPath, as Unity keeps them between runs.</summary>
	public static class PlayerPrefs
	{
		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, string> Load()
		{
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(FilePath))
			{
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int tab = line.IndexOf('\t');
					prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			}
			return prefs;
		}

		private static void Set(string key, string value)
		{
			Dictionary<string, string> prefs = Load();
			prefs[key] = value;
			// Rewrites the file on every set, whereas Unity keeps changes in memory until Save or
			// quit.
			File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "\t" + p.Value));
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value;
			// Types are not kept. GetInt parses whatever was stored and throws on a non-number,
			// and GetString returns an int's digits, where Unity gives the default for a key
			// stored as another type.
			return Load().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString());
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Load().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}
	}

	public class WaitForSeconds
	{
		public WaitForSeconds(float seconds)
		{
		}
	}

	public class AudioClip
	{
		public string name;
	}

	/// <summary>Plays nothing: prints the clip's name.</summary>
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			Debug.Log("Sound: " + clip.name);
		}
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value)
		{
			fields[fieldName] = value;
		}
	}

	/// <summary>A real HTTP POST of the form's fields, done at once.</summary>
	public class WWW : IEnumerator
	{
		/// <summary>Where a test points every request instead, e.g. its own loopback server; null for the given address.</summary>
		public static string redirectUrl;
		public readonly string text;
		public readonly string error;

		public WWW(string url, WWWForm form)
		{
			try
			{
				using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
				{
					// Blocks the constructor until the reply arrives or ten seconds pass, and
					// MoveNext reports done at once. Unity's WWW returns at once and finishes
					// later, while a coroutine yielding it waits.
					HttpResponseMessage response = client.PostAsync(redirectUrl ?? url, new FormUrlEncodedContent(form.fields)).Result;
					text = response.Content.ReadAsStringAsync().Result;
					if (!response.IsSuccessStatusCode)
						error = (int) response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public object Current { get { return null; } }
		public bool MoveNext() { return false; }
		public void Reset() { }
	}

	/// <summary>Only called on Android, which this is not.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className)
		{
			throw new PlatformNotSupportedException("Android only: " + className);
		}

		public T GetStatic<T>(string fieldName) { return default(T); }
		public T Call<T>(string methodName) { return default(T); }
		public void Call(string methodName, params object[] args) { }
		public T Get<T>(string fieldName) { return default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
