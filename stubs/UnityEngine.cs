// A stand-in for the Unity engine, which can't run here: only the members that the scripts, the
// tests and the example call. Where the engine would supply a value (input, time, screen,
// settings), a settable static field lets a test or the example play the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		// Nothing holds native memory here, so there is nothing to release.
		public static void Destroy(Object obj)
		{
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class GameObject : Object
	{
		public string name;
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		private readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
		}

		/// <summary>
		/// As in Unity, a change of state sends OnEnable or OnDisable to the object's scripts.
		/// </summary>
		public void SetActive(bool value)
		{
			if (activeSelf != value)
			{
				activeSelf = value;
				SendMessage(value ? "OnEnable" : "OnDisable");
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (activeSelf && component is MonoBehaviour)
			{
				Call(component, "OnEnable");
			}
			return component;
		}

		/// <summary>
		/// Calls the named method, public or private, on each script of this object that has it.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour)
				{
					Call(component, methodName);
				}
			}
		}

		private static void Call(Component component, string methodName)
		{
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			method?.Invoke(component, null);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		private Vector3 angles;
		private readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => position; set => position = value; }
		public Quaternion localRotation { get => Quaternion.Euler(angles); set => angles = value.angles; }
		public Vector3 eulerAngles { get => localRotation.eulerAngles; set => angles = value; }
		public int childCount => children.Count;

		public void Rotate(Vector3 eulers)
		{
			angles = new Vector3(angles.x + eulers.x, angles.y + eulers.y, angles.z + eulers.z);
		}

		public void SetParent(Transform parent)
		{
			parent.children.Add(this);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float magnitude => (float)Math.Sqrt(x * x + y * y);

		public void Normalize()
		{
			float length = magnitude;
			x /= length;
			y /= length;
		}

		public static Vector2 operator /(Vector2 v, float d) => new Vector2(v.x / d, v.y / d);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0f)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 down => new Vector3(0f, -1f, 0f);
		public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
	}

	/// <summary>
	/// Holds the Euler angles it was made from; eulerAngles reads each in 0..360 as Unity does.
	/// </summary>
	public struct Quaternion
	{
		internal Vector3 angles;

		public static Quaternion Euler(Vector3 euler) => new Quaternion { angles = euler };

		public Vector3 eulerAngles => new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z));

		private static float Wrap(float angle) => (angle % 360f + 360f) % 360f;
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

		/// <summary>
		/// Moves the shorter way round by at most maxDelta and lands exactly on the target.
		/// </summary>
		public static float MoveTowardsAngle(float current, float target, float maxDelta)
		{
			float delta = ((target - current) % 360f + 360f) % 360f;
			if (delta > 180f)
			{
				delta -= 360f;
			}
			return Math.Abs(delta) <= maxDelta ? target : current + Math.Sign(delta) * maxDelta;
		}
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public enum KeyCode { None, A, D }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
		public float deltaTime;
	}

	public static class Input
	{
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static KeyCode heldKey;
		public static bool mouseDown, mouseUp;
		public static Vector3 mousePosition;

		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKey(KeyCode key) => key != KeyCode.None && key == heldKey;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
	}

	/// <summary>
	/// Keeps the values in a file in Application.persistentDataPath, read back on first use.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, int> values;

		private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		private static Dictionary<string, int> Values()
		{
			if (values == null)
			{
				values = new Dictionary<string, int>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] pair = line.Split('=');
						values[pair[0]] = int.Parse(pair[1]);
					}
				}
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue) => Values().TryGetValue(key, out int value) ? value : defaultValue;

		public static void SetInt(string key, int value) => Values()[key] = value;

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values())
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(FilePath, lines);
		}

		public static void DeleteAll() => Values().Clear();
	}

	public static class Application
	{
		public static string persistentDataPath = ".";
		public static bool isEditor = false;
		public static string identifier = "";
		public static string productName = "";
	}

	public enum LightShadows { None, Hard }

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	/// <summary>
	/// The renderer is a stand-in too: a trail only records whether it emits and draws nothing.
	/// </summary>
	public class TrailRenderer : Component
	{
		public bool emitting = true;
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}

	public class Text : MonoBehaviour
	{
		public string text;
	}
}
