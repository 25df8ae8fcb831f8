// Stand-in for the Unity engine (a whole engine, not rebuilt): only the members that src/ calls, each
// doing its small real work, and the player loop. The host creates and wires the objects, then runs
// PlayerLoop.Frame; it sets Input.touches and Application.platform, feeds WebCamDevice pictures and
// delivers OnMouseDown with GameObject.SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 N => new N.Vector3(x, y, z);
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.N + b.N);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.N - b.N);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.N * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		internal Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		public static Vector3 operator *(Quaternion r, Vector3 v) => new Vector3(N.Vector3.Transform(v.N, r.q));
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color red => new Color(1, 0, 0);
		public static Color black => new Color(0, 0, 0);
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public bool Contains(Vector3 point)
		{
			Vector3 d = point - center;
			return Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2 && Math.Abs(d.z) <= size.z / 2;
		}
	}

	public enum Space { World, Self }
	public enum TouchPhase { Began }
	public enum RuntimePlatform { LinuxPlayer, WindowsEditor }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
	}

	public static class Social
	{
		/// <summary>
		/// The callback is never invoked here, unlike Unity, which passes it the result of the
		/// report.
		/// </summary>
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Achievement " + achievementID + " progress " + progress);
		}
	}

	public static class PlayerPrefs
	{
		static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static readonly Dictionary<string, string> prefs = File.Exists(path)
			? File.ReadAllLines(path).Select(line => line.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value.ToString();
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
		public static void Save() => File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
	}

	public static class Resources
	{
		/// <summary>
		/// A matching file yields an empty object named after the path and kept out of the scene,
		/// with none of the file's content, unlike Unity, which loads the asset itself.
		/// </summary>
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(folder) || Directory.GetFiles(folder, path + ".*").Length == 0)
				return null;
			GameObject prefab = new GameObject(path);
			GameObject.scene.Remove(prefab);
			return prefab;
		}
	}

	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int frame;

		internal bool Step()
		{
			if (!routine.MoveNext())
				return false;
			resumeAt = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
			frame = Time.frameCount;
			return true;
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o is object && !o.destroyed;

		/// <summary>
		/// Destruction takes effect at once here, unlike Unity, which destroys the object after the
		/// current frame's updates.
		/// </summary>
		public static void Destroy(Object o)
		{
			o.destroyed = true;
			if (o is Component component)
				component.gameObject.components.Remove(component);
			if (o is GameObject g)
			{
				GameObject.scene.Remove(g);
				g.components.ForEach(c => c.destroyed = true);
				GameObject.scene.Where(child => child.transform.parent == g.transform).ToList().ForEach(Destroy);
			}
		}

		public static Object Instantiate(Object original)
		{
			Transform from = ((GameObject)original).transform;
			return Instantiate(original, from.position, from.rotation);
		}

		/// <summary>
		/// Only the object's own components are copied and its children are left out, unlike Unity,
		/// which clones the whole hierarchy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject from = (GameObject)original, copy = new GameObject(from.name + "(Clone)");
			copy.SetActive(from.activeSelf);
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			copy.transform.localScale = from.transform.localScale;
			foreach (Component c in from.components)
			{
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour b)
					b.awoken = b.started = false;
				copy.components.Add(clone);
			}
			return copy;
		}

		public static Object[] FindObjectsOfType(Type type) => GameObject.scene.Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			scene.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));

		/// <summary>
		/// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T));
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// A method name that no script defines is skipped silently, unlike Unity, which by default
		/// logs an error when a message has no receiver.
		/// </summary>
		public void SendMessage(string methodName) => components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Call(methodName));
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public Transform parent;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : new Quaternion(N.Quaternion.Inverse(parent.rotation.q)) * (value - parent.position);
		}

		public Quaternion rotation => parent == null ? localRotation : new Quaternion(parent.rotation.q * localRotation.q);
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public Vector3 right => rotation * new Vector3(1, 0, 0);
		public Vector3 up => rotation * new Vector3(0, 1, 0);

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (axis.N == N.Vector3.Zero)
				return;
			N.Quaternion turn = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.N), angle * MathF.PI / 180);
			N.Quaternion local = localRotation.q;
			localRotation.q = relativeTo == Space.Self ? local * turn : local * N.Quaternion.Inverse(rotation.q) * turn * rotation.q;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			if (coroutine.Step())
				PlayerLoop.coroutines.Add(coroutine);
			return coroutine;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);

		internal void Call(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (method != null)
				PlayerLoop.Run(() => method.Invoke(this, null));
		}
	}

	public static class PlayerLoop
	{
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		public static void Frame(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			// Awake runs at the start of the next Frame here, not when the object or component is
			// created, as it does in Unity.
			Each(b => !b.awoken, b => { b.awoken = true; b.Call("Awake"); });
			Each(b => b.awoken && b.enabled && !b.started, b => { b.started = true; b.Call("Start"); });
			Each(b => b.started && b.enabled, b => b.Call("Update"));
			foreach (Coroutine c in coroutines.ToList())
				if (!c.owner || !c.owner.gameObject.activeInHierarchy)
					coroutines.Remove(c);
				else if (c.frame < Time.frameCount && Time.time >= c.resumeAt)
					Run(() => { if (!c.Step()) coroutines.Remove(c); });
			Input.touches = new Touch[0];
		}

		static void Each(Func<MonoBehaviour, bool> when, Action<MonoBehaviour> call)
		{
			foreach (MonoBehaviour b in GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
				if (b && b.gameObject.activeInHierarchy && when(b))
					call(b);
		}

		internal static void Run(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth = 800, pixelHeight = 600;

		/// <summary>
		/// Every camera maps as orthographic here, whereas a Unity camera uses perspective unless
		/// it is set to orthographic.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2 * orthographicSize / pixelHeight;
			return transform.position + transform.right * ((p.x - pixelWidth / 2f) * unit) + transform.up * ((p.y - pixelHeight / 2f) * unit) + transform.forward * p.z;
		}
	}

	public class BoxCollider : Component
	{
		public Vector3 center, size = Vector3.one;
		public Bounds bounds => new Bounds(transform.position + center, size);
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// A trigger stays set for good because nothing consumes it, unlike Unity, where a
		/// transition that uses a trigger resets it.
		/// </summary>
		readonly HashSet<string> triggers = new HashSet<string>();
		public void SetTrigger(string name) => triggers.Add(name);
		public bool GetBool(string name) => triggers.Contains(name);
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only a flag is set and no sound is played, unlike Unity.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class Texture : Object { }
	public class Material : Object { public Texture mainTexture; }
	public class Renderer : Component { public Material material = new Material(); }

	public class TextMesh : Component
	{
		public string text;
		public Color color;
	}

	public class WebCamDevice
	{
		public string name;
		internal Color[,] picture;
		internal int frame;

		public void Feed(Color[,] picture)
		{
			this.picture = picture;
			frame = Time.frameCount + 1;
		}
	}

	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices = new WebCamDevice[0];
		readonly WebCamDevice device;
		bool playing;
		public int requestedWidth, requestedHeight;

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			device = devices.First(d => d.name == deviceName);
			this.requestedWidth = requestedWidth;
			this.requestedHeight = requestedHeight;
		}

		public int width => device.picture == null ? 16 : device.picture.GetLength(0);
		public int height => device.picture == null ? 16 : device.picture.GetLength(1);
		public bool didUpdateThisFrame => playing && device.frame == Time.frameCount;
		public void Play() => playing = true;
		public Color GetPixel(int x, int y) => device.picture[x, y];
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}
