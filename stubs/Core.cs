// Stand-in for Unity (UnityEngine), not the engine itself: objects, components and behaviours, and
// the frame loop that runs them as Unity would for the scripts in src/. Engine.Step is the stand-in's
// own handle for the example, which plays the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object counts as null, as in Unity.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a ? a : null, b ? b : null);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Engine.time + t));

		/// <summary>A copy of a GameObject with its components, their fields, and its children.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Engine.loading++;
			var copy = Copy((GameObject)original, null);
			Engine.loading--;
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var c in copy.GetComponentsInChildren<Component>())
				Engine.Wake(c);
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			var go = new GameObject(original.name) { tag = original.tag, active = original.active };
			go.transform.SetParent(parent);
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			foreach (var c in original.components.Where(c => !(c is Transform)))
			{
				var copy = (Component)c.MemberwiseClone();
				copy.awoken = false;
				if (copy is MonoBehaviour b)
					b.started = false;
				go.Attach(copy);
			}
			foreach (var child in original.transform.children)
				Copy(child.gameObject, go.transform);
			return go;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new();
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = new Transform();
			Attach(transform);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy)
				foreach (var c in GetComponentsInChildren<Component>())
					Engine.Wake(c);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			Attach(c);
			Engine.Wake(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t; t = t.parent)
				foreach (var c in t.gameObject.components.OfType<T>())
					return c;
			return default;
		}

		/// <summary>This object's and its descendants' components, active objects only.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			if (!activeInHierarchy)
				return new T[0];
			return components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o && o.activeInHierarchy && o.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o && o.activeInHierarchy && o.tag == tag);
	}

	public class Component : Object
	{
		internal bool awoken;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

		/// <summary>Runs the routine to its first yield; each yield waits one frame.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				Engine.routines.Add((this, routine));
		}
	}

	/// <summary>The stand-in's frame loop. Step is not Unity's: the example calls it once a frame.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new();
		internal static readonly List<Component> components = new();
		internal static readonly List<(MonoBehaviour who, string method, double at)> invokes = new();
		internal static readonly List<(MonoBehaviour who, IEnumerator routine)> routines = new();
		internal static readonly List<(Object what, double at)> destroys = new();
		internal static double time;
		internal static int loading;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new();

		/// <summary>One frame: the level that LoadLevel asked for, Start, physics, Update, due
		/// invokes, coroutines, due destroys.</summary>
		public static void Step()
		{
			if (Application.level != null)
				Load();
			time += Time.deltaTime;
			var waiting = routines.ToList();
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				if (b && !b.started && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Send(b, "Start");
				}
			Physics.Simulate(Time.deltaTime);
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				if (b && b.started && b.enabled && b.gameObject.activeInHierarchy)
					Send(b, "Update");
			foreach (var i in invokes.Where(i => i.at <= time).ToList())
			{
				invokes.Remove(i);
				if (i.who)
					Send(i.who, i.method);
			}
			foreach (var r in waiting)
				if (!r.who || !r.who.gameObject.activeInHierarchy || !r.routine.MoveNext())
					routines.Remove(r);
			foreach (var d in destroys.Where(d => d.at <= time).ToList())
			{
				destroys.Remove(d);
				Kill(d.what);
			}
			objects.RemoveAll(o => !o);
			components.RemoveAll(c => !c);
			Input.EndFrame();
		}

		/// <summary>Awake the first time the component's object is active, then OnEnable if enabled.</summary>
		internal static void Wake(Component c)
		{
			if (loading > 0 || !c.gameObject.activeInHierarchy)
				return;
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			if (c is Behaviour b && b.enabled)
				Send(c, "OnEnable");
		}

		/// <summary>Calls the script's method of that name, private ones too, as Unity's messages do.</summary>
		internal static void Send(Component c, string method, object arg = null)
		{
			if (!(c is MonoBehaviour))
				return;
			var key = (c.GetType(), method);
			if (!messages.TryGetValue(key, out var m))
				messages[key] = m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				// Unity logs a script's exception and goes on with the frame.
				Console.WriteLine(e.InnerException);
			}
		}

		static void Kill(Object o)
		{
			if (!o)
				return;
			o.destroyed = true;
			if (o is GameObject go)
			{
				foreach (var part in go.components)
					part.destroyed = true;
				foreach (var child in go.transform.children.ToList())
					Kill(child.gameObject);
				go.transform.parent?.children.Remove(go.transform);
			}
		}

		/// <summary>The old scene goes (statics stay); the example's builder makes the new one, whose
		/// components then wake in the order they were added.</summary>
		static void Load()
		{
			foreach (var o in objects)
				Kill(o);
			objects.Clear();
			components.Clear();
			invokes.Clear();
			routines.Clear();
			destroys.Clear();
			string level = Application.level;
			Application.level = null;
			loading++;
			Application.buildLevel(level);
			loading--;
			foreach (var c in components.ToList())
				if (!c.awoken)
					Wake(c);
		}
	}

	public static class Time
	{
		public static float deltaTime => 0.02f;
	}

	public enum KeyCode { Space, Escape }

	/// <summary>The player's input for the next frame; the set methods are the stand-in's own, for
	/// the example. The cursor stays locked at the screen's centre.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new();
		static bool held, down;
		static float wheel;

		public static Vector3 mousePosition => Vector3.zero;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? wheel : 0f;

		public static void PressKey(KeyCode key) => keys.Add(key);
		public static void SetMouseButton(bool pressed)
		{
			down = pressed && !held;
			held = pressed;
		}
		public static void Scroll(float amount) => wheel = amount;

		internal static void EndFrame()
		{
			keys.Clear();
			down = false;
			wheel = 0f;
		}
	}

	public static class Application
	{
		internal static string level;
		/// <summary>Stand-in's own: builds the scene of the given name; the example sets it.</summary>
		public static Action<string> buildLevel;
		/// <summary>Stand-in's own: true once Quit is called.</summary>
		public static bool hasQuit;

		public static void Quit() => hasQuit = true;
		/// <summary>The level is built anew at the start of the next frame.</summary>
		public static void LoadLevel(string name) => level = name;
	}

	/// <summary>Kept for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new();
		public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}
