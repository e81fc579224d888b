// Stand-in for the Unity engine: only the members that src/ and the host call, with no renderer,
// physics or input. Messages (Awake, OnEnable, OnDisable, Update) and coroutines run as Unity runs
// them; Engine is the host's part: Step advances one frame, Reset unloads everything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Engine
	{
		private class Routine
		{
			public MonoBehaviour Owner;
			public string Name;
			public IEnumerator Body;
			public long Frame;
			public double Until;
			public bool EndOfFrame;
		}

		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static long frame;
		private static bool atEndOfFrame;
		internal static double Time;
		public static int World { get; private set; }

		public static void Print(string line)
		{
			Console.WriteLine($"{Time,8:0.000}  {line}");
		}

		public static void Reset()
		{
			Behaviours.Clear();
			routines.Clear();
			frame = 0;
			Time = 0;
			World++;
		}

		public static void Step(float deltaTime)
		{
			frame++;
			Time += deltaTime;
			UnityEngine.Time.deltaTime = deltaTime;
			foreach (MonoBehaviour behaviour in Behaviours.ToList())
			{
				if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					Send(behaviour, "Update");
				}
			}
			foreach (Routine routine in routines.ToList())
			{
				if (routines.Contains(routine) && !routine.EndOfFrame && routine.Frame < frame && Time >= routine.Until - 1e-6)
				{
					Run(routine);
				}
			}
			atEndOfFrame = true;
			Routine next;
			while ((next = routines.Find(routine => routine.EndOfFrame && routine.Frame <= frame)) != null)
			{
				Run(next);
			}
			atEndOfFrame = false;
		}

		internal static MethodInfo Find(MonoBehaviour behaviour, string name)
		{
			for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, Members, Type.EmptyTypes);
				if (method != null)
				{
					return method;
				}
			}
			return null;
		}

		internal static object Send(MonoBehaviour behaviour, string message)
		{
			return Find(behaviour, message)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static void StartCoroutine(MonoBehaviour owner, string name)
		{
			if (Find(owner, name) == null)
			{
				throw new MissingMethodException(owner.GetType().Name, name);
			}
			Routine routine = new Routine { Owner = owner, Name = name, Body = (IEnumerator)Send(owner, name) };
			routines.Add(routine);
			Run(routine);
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name)
		{
			routines.RemoveAll(routine => routine.Owner == owner && routine.Name == name);
		}

		private static void Run(Routine routine)
		{
			routine.Frame = long.MaxValue;
			if (!routine.Body.MoveNext() || !routines.Contains(routine))
			{
				routines.Remove(routine);
				return;
			}
			object wait = routine.Body.Current;
			routine.EndOfFrame = wait is WaitForEndOfFrame;
			routine.Frame = routine.EndOfFrame && atEndOfFrame ? frame + 1 : frame;
			routine.Until = wait is WaitForSeconds seconds ? Time + seconds.Seconds : 0;
		}
	}

	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		private readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here, where Unity gives a plain Transform unless a
			// UI component needs a RectTransform. Graphic.rectTransform relies on this.
			transform = AddComponent<RectTransform>();
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Engine.Behaviours.Add(behaviour);
				if (activeInHierarchy)
				{
					behaviour.Activate(true);
				}
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (wasActive != activeInHierarchy)
			{
				Propagate(value);
			}
		}

		private void Propagate(bool active)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				behaviour.Activate(active);
			}
			foreach (Transform child in transform.Children.ToList())
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.Propagate(active);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> Children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent
		{
			get => parentTransform;
			// Reparenting here keeps localPosition unchanged, unlike Unity's parent setter, which
			// keeps the world position and changes the local one.
			set
			{
				parentTransform?.Children.Remove(this);
				parentTransform = value;
				value?.Children.Add(this);
			}
		}

		public Transform Find(string name)
		{
			// Matches only direct children by exact name, whereas Unity's Find also follows
			// slash-separated paths into deeper children.
			return Children.FirstOrDefault(child => child.gameObject.name == name);
		}

		public void SetSiblingIndex(int index)
		{
			parentTransform.Children.Remove(this);
			parentTransform.Children.Insert(Math.Min(index, parentTransform.Children.Count), this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so toggling it sends no OnEnable or OnDisable, unlike Unity, where
		/// setting enabled does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		private bool awake;

		internal void Activate(bool active)
		{
			if (active && !awake)
			{
				awake = true;
				Engine.Send(this, "Awake");
			}
			if (enabled)
			{
				Engine.Send(this, active ? "OnEnable" : "OnDisable");
			}
		}

		public void StartCoroutine(string methodName)
		{
			Engine.StartCoroutine(this, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutine(this, methodName);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public static class Time
	{
		public static float time => (float)Engine.Time;
		public static float deltaTime { get; internal set; }
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			return generator.Next(minInclusive, maxExclusive);
		}
	}

	public static class Application
	{
		/// <summary>
		/// Settable here so the host can choose the folder; in Unity it is read-only and set by the
		/// platform.
		/// </summary>
		public static string persistentDataPath { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print("log " + message);
		}
	}

	public static class JsonUtility
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj)
		{
			// Uses System.Text.Json, which also writes public properties and writes a top-level
			// list as a JSON array. Unity's JsonUtility writes only serializable fields and gives
			// {} for a bare list.
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : TextAsset
		{
			// Throws when the Resources folder beside the program is missing, whereas Unity's Load
			// returns null.
			string file = Directory.EnumerateFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			return file == null ? null : (T)new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	public class Sprite : Object
	{
		public Vector2 size;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			Engine.Print("sound " + clip.name);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1f, 1f, 1f, 1f);
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}
}
