// Stand-in for the Unity engine (UnityEngine): a plain version of the members that the scripts in
// src/ call, written here from those calls, and not Unity's code. Engine, at the end, is the frame
// loop that the start in example/ drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		public virtual string name { get => _name; set => _name = value; }

		/// <summary>
		/// Only a null check: unlike Unity, whose objects test false once destroyed, an object
		/// destroyed by a scene load still tests true here.
		/// </summary>
		public static implicit operator bool(Object o) => o != null;

		public static void DontDestroyOnLoad(Object target) {
			((target as Component)?.gameObject ?? (GameObject)target).kept = true;
		}

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

		/// <summary>
		/// Copies the object, its children and the serialized fields of their components; references
		/// into the copied tree point at the copies.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			var src = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = Clone(src, src.name + "(Clone)", map);
			foreach(var pair in map.ToList()) {
				if(pair.Key is Component c && !(c is Transform)) {
					CopyFields(c, (Component)pair.Value, map);
				}
			}
			if(parent != null) {
				copy.transform.SetParent(parent);
				copy.transform.localPosition = src.transform.localPosition;
			}
			return (T)map[original];
		}

		static GameObject Clone(GameObject src, string name, Dictionary<Object, Object> map) {
			var go = new GameObject(name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.transform.localPosition = src.transform.position;
			go.transform.localScale = src.transform.localScale;
			go.transform.rotation = src.transform.rotation;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach(var c in src.components.Where(c => !(c is Transform))) {
				map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
			}
			foreach(var child in src.transform.children) {
				Clone(child.gameObject, child.name, map).transform.SetParent(go.transform);
			}
			go.SetActive(src.activeSelf);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for(var t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				if(t == typeof(MonoBehaviour)) {
					continue;
				}
				foreach(var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if(t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))) {
						var v = f.GetValue(from);
						f.SetValue(to, v is Object o && map.TryGetValue(o, out var mapped) ? mapped : v);
					}
				}
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		internal bool destroyed;
		bool _active = true;

		public GameObject(string name = "New Game Object", params Type[] components) {
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			if(value && !_active) {
				foreach(var a in components.OfType<Animator>()) {
					a.time = 0;
				}
			}
			_active = value;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

		internal Component Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int frame;
		internal bool done;

		internal void Step() {
			frame = Engine.frame;
			done = !routine.MoveNext();
			resumeAt = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;

		public Transform parent => _parent;

		/// <summary>
		/// Sums local positions up the parents and ignores their scale and rotation, unlike Unity,
		/// whose world position applies both.
		/// </summary>
		public Vector3 position {
			get => (_parent == null ? Vector3.zero : _parent.position) + localPosition;
			set => localPosition = value - (_parent == null ? Vector3.zero : _parent.position);
		}

		/// <summary>
		/// Keeps the world position.
		/// </summary>
		public void SetParent(Transform p) {
			var pos = position;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			position = pos;
		}

		public Transform GetChild(int index) => children[index];

		public int childCount => children.Count;

		public void Translate(Vector3 translation) => localPosition = localPosition + translation;
	}

	public class RectTransform : Transform
	{
		public Vector3 anchoredPosition { get => localPosition; set => localPosition = value; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	public struct Quaternion { }

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
		public override string ToString() => FormattableString.Invariant($"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})");
	}

	public static class ColorUtility
	{
		/// <summary>
		/// Reads #RRGGBB and #RRGGBBAA.
		/// </summary>
		public static bool TryParseHtmlString(string htmlString, out Color color) {
			color = new Color(0, 0, 0, 1);
			// The # is optional here, and only six or eight hex digits are read. Unity also
			// accepts #RGB, #RGBA and color names such as red, and needs the # for hex.
			var hex = htmlString.TrimStart('#');
			if((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, null, out var v)) {
				return false;
			}
			if(hex.Length == 6) {
				v = (v << 8) | 0xFF;
			}
			color = new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();
		public static int Range(int minInclusive, int maxExclusive) => minInclusive >= maxExclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
		/// <summary>
		/// NextDouble stays below 1, so the maximum is never returned, unlike Unity, where the
		/// float range is inclusive.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);

		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do {
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				} while(v.x * v.x + v.y * v.y + v.z * v.z > 1);
				return v;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>
		/// The first active object that has a Camera, whatever its tag, unlike Unity, which takes
		/// the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		/// <summary>
		/// For an orthographic camera at its position; z is the distance in front of it.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			var at = transform.position;
			return new Vector3(at.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect, at.y + (p.y / Screen.height * 2 - 1) * orthographicSize, at.z + p.z);
		}
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static bool multiTouchEnabled = true;
		public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
	}

	public enum SystemLanguage { English, German, French, Spanish, Portuguese, Italian, Unknown }

	public static class Application
	{
		/// <summary>
		/// From the machine's UI culture: its language's English name, or Unknown.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				var c = CultureInfo.CurrentUICulture;
				var lang = c.IsNeutralCulture ? c : c.Parent;
				return Enum.TryParse(lang.EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;
			}
		}

		public static void Quit() {
			Debug.Log("quit");
			Engine.quit = true;
		}
	}

	/// <summary>
	/// This is not Android: the constructor throws.
	/// </summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className) { throw new NotSupportedException("not Android"); }
		public T Call<T>(string methodName, params object[] args) => default;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T CallStatic<T>(string methodName, params object[] args) => default;
		public T GetStatic<T>(string fieldName) => default;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>
	/// Kept in a plain file beside the program, one key=value a line.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, string> Read() => File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;

		public static void SetInt(string key, int value) {
			var all = Read();
			all[key] = value.ToString(CultureInfo.InvariantCulture);
			File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
	}

	public static class Resources
	{
		/// <summary>
		/// The file of that path under Resources/ beside the program, whatever its extension.
		/// </summary>
		public static Object Load(string path) {
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var name = Path.GetFileName(path);
			var found = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name) : null;
			return found == null ? null : new TextAsset { name = name, bytes = File.ReadAllBytes(found) };
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class SpaceAttribute : Attribute { }

	public class SerializeField : Attribute { }

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class SpriteMask : Behaviour
	{
		public Sprite sprite;
	}

	public class BoxCollider2D : Behaviour { }

	/// <summary>
	/// Prints what it starts or stops, as a speaker would let it be heard; the blank clips never end.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying;
		AudioClip last;

		public void Play() => Start(clip);
		public void PlayOneShot(AudioClip c) => Start(c);

		void Start(AudioClip c) {
			last = c;
			isPlaying = true;
			Debug.Log("sound: " + c?.name);
		}

		public void Stop() {
			if(isPlaying) {
				Debug.Log("stopped: " + last?.name);
			}
			isPlaying = false;
		}
	}

	/// <summary>
	/// Plays one state, given by the scene, from its start each time its object becomes active, and
	/// leaves it when its length has run at speed.
	/// </summary>
	public class Animator : Behaviour
	{
		public string state;
		public float length = 1;
		public float speed = 1;
		internal float time;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = time < length ? state : null };
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public bool IsName(string name) => this.name == name;
	}

	public class ParticleSystem : Component
	{
		internal Color color = Color.white;
		internal float size = 1;
		public bool isPlaying;

		public MainModule main => new MainModule { system = this };

		public void Play() => isPlaying = true;

		public struct MainModule
		{
			internal ParticleSystem system;
			public Color startColor { get => system.color; set => system.color = value; }
			public float startSize { get => system.size; set => system.size = value; }
		}
	}

	/// <summary>
	/// The frame loop: not a Unity member, but the engine's part that the start drives.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static bool quit;
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pending;

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		internal static void LoadScene(string name) {
			if(scenes.ContainsKey(name)) {
				pending = name;
			} else {
				Debug.Log("error: scene '" + name + "' is not in the build");
			}
		}

		/// <summary>
		/// Awake, Start, Update and FixedUpdate, coroutines, tweens and animators; then a scene load.
		/// </summary>
		public static void Frame(float deltaTime) {
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach(var s in Scripts().Where(s => !s.awoken)) {
				if(s.gameObject.activeInHierarchy) {
					s.awoken = true;
					Send(s, "Awake");
				}
			}
			foreach(var s in Scripts().Where(s => s.awoken && !s.started)) {
				if(s.enabled && s.gameObject.activeInHierarchy) {
					s.started = true;
					Send(s, "Start");
				}
			}
			foreach(var s in Scripts().Where(s => s.started)) {
				if(s.enabled && s.gameObject.activeInHierarchy) {
					Send(s, "Update");
					// Runs once a frame, right after Update, unlike Unity, which runs FixedUpdate
					// on its own fixed time step, before Update and possibly several or no times a
					// frame.
					Send(s, "FixedUpdate");
				}
			}
			foreach(var c in coroutines.ToList()) {
				// A coroutine whose object is inactive only waits here and goes on once the object
				// is active again, unlike Unity, which stops coroutines when their object is
				// deactivated.
				if(!c.done && c.frame < frame && Time.time + 1e-4f >= c.resumeAt && c.owner.gameObject.activeInHierarchy) {
					c.Step();
				}
			}
			coroutines.RemoveAll(c => c.done || c.owner.gameObject.destroyed);
			LeanTween.update(deltaTime);
			foreach(var a in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Animator>())) {
				a.time += deltaTime * a.speed;
			}
			keys.Clear();
			if(frame == 1) {
				foreach(var s in Scripts()) {
					Send(s, "OnApplicationFocus", true);
				}
			}
			if(pending != null) {
				var build = scenes[pending];
				pending = null;
				foreach(var o in objects.Where(o => !Root(o).kept)) {
					o.destroyed = true;
				}
				objects.RemoveAll(o => o.destroyed);
				build();
			}
		}

		/// <summary>
		/// A touch: OnMouseDown, only for an active object whose BoxCollider2D is enabled.
		/// </summary>
		public static bool Tap(GameObject go) {
			var collider = go.GetComponent<BoxCollider2D>();
			if(!go.activeInHierarchy || collider == null || !collider.enabled) {
				return false;
			}
			foreach(var s in go.components.OfType<MonoBehaviour>()) {
				Send(s, "OnMouseDown");
			}
			return true;
		}

		/// <summary>
		/// Drops every object, scene, tween and setting, for a fresh start.
		/// </summary>
		public static void Reset() {
			objects.Clear();
			keys.Clear();
			scenes.Clear();
			coroutines.Clear();
			LeanTween.tweens.Clear();
			pending = null;
			quit = false;
			frame = 0;
			Time.time = 0;
			Screen.width = 1920;
			Screen.height = 1080;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Screen.autorotateToLandscapeLeft = Screen.autorotateToLandscapeRight = false;
			Input.multiTouchEnabled = true;
			UnityEngine.EventSystems.EventSystem.current = null;
		}

		static GameObject Root(GameObject o) => o.transform.parent == null ? o : Root(o.transform.parent.gameObject);

		static List<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void Send(MonoBehaviour s, string method, params object[] args) {
			var m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m == null) {
				return;
			}
			try {
				m.Invoke(s, m.GetParameters().Length == 0 ? null : args);
			} catch(TargetInvocationException e) {
				Debug.Log("error in " + s.GetType().Name + "." + method + ": " + e.InnerException);
			}
		}
	}
}
