// A plain stand-in for the Unity engine, not the engine itself: objects, behaviours and their messages,
// frames, time, coroutines, input, settings and scenes, written from what src/ calls. The host (play/,
// tests/) builds the scenes and runs the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		static bool Gone(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Gone(o);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(GameObject g) => Engine.doomed.Add(g);
		public static T FindObjectOfType<T>() where T : Component => Engine.Live<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		readonly List<Component> components = new();
		public readonly Transform transform;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Refresh();
		}
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public void SendMessage(string methodName, object value = null)
		{
			// With no method of that name nothing happens here, whereas Unity's SendMessage by
			// default logs an error when there is no receiver.
			foreach (var b in GetComponents<MonoBehaviour>()) b.Send(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => transform.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field here, so changing it calls OnEnable or OnDisable only at the next
		/// Refresh; in Unity, setting enabled calls them at once.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal bool awake, on, started;

		/// <summary>Calls the script's method of that name, if it has one, as the engine sends its messages.</summary>
		internal object Send(string message, object value = null)
		{
			var m = GetType().GetMethod(message, Any);
			return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(this, routine);
			return new Coroutine { routine = routine };
		}
		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Send(methodName));
		public void StopCoroutine(Coroutine routine) => Engine.waiting.RemoveAll(w => w.routine == routine.routine);
		public void StopAllCoroutines() => Engine.waiting.RemoveAll(w => w.owner == this);
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		readonly List<Transform> children = new();
		public Transform parent { get; private set; }
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
		/// <summary>World position: the parent's position plus the parent's scale times localPosition (no rotation).</summary>
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.localScale, localPosition);
			set
			{
				var d = parent == null ? value : value - parent.position;
				localPosition = parent == null ? d : new Vector3(d.x / parent.localScale.x, d.y / parent.localScale.y, d.z / parent.localScale.z);
			}
		}
		public void SetParent(Transform p)
		{
			// Here the old parent keeps this child and localPosition is left as it is, and a null
			// parent throws. Unity's SetParent removes the child from its old parent, by default
			// keeps its world position, and accepts null.
			parent = p;
			p.children.Add(this);
		}
		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
		public Vector3 TransformDirection(Vector3 direction) => direction;
		internal IEnumerable<GameObject> Tree() => children.SelectMany(c => c.Tree()).Prepend(gameObject);
	}

	public class Coroutine
	{
		internal IEnumerator routine;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		internal static bool inFixedStep;
		internal static double now;
		/// <summary>
		/// Every frame here lasts a fixed 0.02 s, whereas Unity's deltaTime is the measured length
		/// of the last frame.
		/// </summary>
		public static float deltaTime => inFixedStep ? fixedDeltaTime : Engine.FrameTime * timeScale;
	}

	public enum KeyCode { Space, LeftArrow, RightArrow, X, Z, Escape }

	/// <summary>The keys that the host holds for the current frame; "Jump" is space, "Horizontal" the arrow keys.</summary>
	public static class Input
	{
		internal static KeyCode[] held = { }, before = { };
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
		/// <summary>
		/// The button name is ignored and space always answers, whereas Unity looks the name up in
		/// its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => GetKeyDown(KeyCode.Space);
		/// <summary>
		/// Any axis name reads the arrow keys here, whereas Unity maps each axis name through its
		/// input settings.
		/// </summary>
		public static float GetAxisRaw(string axisName) => (held.Contains(KeyCode.RightArrow) ? 1 : 0) - (held.Contains(KeyCode.LeftArrow) ? 1 : 0);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		/// <summary>Read by the host, which ends after the frame.</summary>
		public static bool quitRequested;
		public static void Quit() => quitRequested = true;
	}

	/// <summary>Kept in PlayerPrefs.txt in the working directory, written at each change.</summary>
	public static class PlayerPrefs
	{
		/// <summary>
		/// Unity keeps PlayerPrefs in a per-platform store, such as the registry on Windows, not in
		/// a text file in the working directory.
		/// </summary>
		const string File_ = "PlayerPrefs.txt";
		static Dictionary<string, string> saved;
		static Dictionary<string, string> Saved => saved ??= File.Exists(File_)
			? File.ReadAllLines(File_).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new();
		static void Set(string key, object value)
		{
			Saved[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
			File.WriteAllLines(File_, Saved.Select(p => p.Key + "\t" + p.Value));
		}
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static float GetFloat(string key) => float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
		public static int GetInt(string key) => int.TryParse(GetString(key), out var v) ? v : 0;
		public static string GetString(string key) => Saved.GetValueOrDefault(key, "");
		public static bool HasKey(string key) => Saved.ContainsKey(key);
		public static void DeleteAll()
		{
			saved = new();
			File.Delete(File_);
		}
	}

	/// <summary>The host's side: starts a scene, runs frames of 0.02 s and unloads at the end.</summary>
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		public static readonly List<GameObject> objects = new();
		internal static readonly List<GameObject> doomed = new();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine, double at)> waiting = new();
		static bool building;
		static double fixedDue;

		public static IEnumerable<T> All<T>() => objects.ToList().SelectMany(g => g.GetComponents<T>());
		internal static IEnumerable<T> Live<T>() where T : Component => All<T>().Where(c => c.gameObject.activeInHierarchy);

		/// <summary>A new run of the program: time running, one physics step a frame, no key held, the scene of that index loaded.</summary>
		public static void Start(int scene)
		{
			Time.timeScale = 1;
			Time.fixedDeltaTime = FrameTime;
			Application.quitRequested = false;
			Input.held = Input.before = new KeyCode[0];
			Load(scene);
		}

		static void Load(int index)
		{
			Unload();
			SceneManager.active = index;
			SceneManager.next = -1;
			building = true;
			SceneManager.buildList[index].build();
			building = false;
			Refresh();
		}

		public static void Unload() => Kill(objects);

		/// <summary>Disables, then destroys, the objects and their children.</summary>
		static void Kill(IEnumerable<GameObject> gs)
		{
			var dying = gs.SelectMany(g => g.transform.Tree()).Distinct().ToList();
			foreach (var b in dying.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.on))
			{
				b.on = false;
				b.Send("OnDisable");
			}
			foreach (var g in dying)
			{
				g.destroyed = true;
				foreach (var c in g.GetComponents<Component>()) c.destroyed = true;
			}
			objects.RemoveAll(g => g.destroyed);
		}

		/// <summary>Awake and OnEnable for what has become active, OnDisable for what is no more, then Start.</summary>
		internal static void Refresh()
		{
			if (building) return;
			foreach (var b in All<MonoBehaviour>())
			{
				bool live = b.gameObject.activeInHierarchy;
				if (live && !b.awake)
				{
					b.awake = true;
					b.Send("Awake");
				}
				if (live && b.enabled && !b.on || !live && b.on)
				{
					b.on = live;
					b.Send(live ? "OnEnable" : "OnDisable");
				}
			}
			foreach (var b in All<MonoBehaviour>().Where(b => b.on && !b.started))
			{
				b.started = true;
				b.Send("Start");
			}
		}

		static void Each(string message)
		{
			foreach (var b in Live<MonoBehaviour>().Where(b => b.on && b.started)) b.Send(message);
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				waiting.Add((owner, routine, Time.now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		/// <summary>One frame with these keys held.</summary>
		public static void Frame(params KeyCode[] held)
		{
			Input.before = Input.held;
			Input.held = held;
			Refresh();
			for (fixedDue += FrameTime * Time.timeScale; fixedDue > Time.fixedDeltaTime - 1e-6; fixedDue -= Time.fixedDeltaTime)
			{
				Time.inFixedStep = true;
				Each("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			Time.now += FrameTime * Time.timeScale;
			Each("Update");
			foreach (var w in waiting.ToList())
			{
				if (w.owner && w.at > Time.now + 1e-6 || !waiting.Remove(w)) continue;
				if (w.owner) Resume(w.owner, w.routine);
			}
			Each("LateUpdate");
			Kill(doomed.ToList());
			doomed.Clear();
			if (SceneManager.next >= 0) Load(SceneManager.next);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		/// <summary>The build list, set by the host: each scene's name and the code that builds it.</summary>
		public static (string name, Action build)[] buildList = { };
		internal static int active = -1, next = -1;
		public static void LoadScene(int sceneBuildIndex) => next = sceneBuildIndex;
		public static void LoadScene(string sceneName) => next = Array.FindIndex(buildList, s => s.name == sceneName);
		public static Scene GetActiveScene() => new Scene { buildIndex = active };
	}
}
