// A stand-in for the Unity engine, the host of this game, which is not rebuilt here: it holds only the
// engine members that src/ and example/ call. It does the small real work (PlayerPrefs kept in a file,
// a fixed frame time, buttons and a slider hit by a tap) and renders nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public string tag
		{
			get { return gameObject.tag; }
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Collider : Component
	{
	}

	public class AudioSource : Component
	{
		public void Play()
		{
			Console.WriteLine("sound: " + gameObject.name);
		}
	}

	public class GUITexture : Component
	{
		public Texture texture;
	}

	public class GUISkin : Object
	{
	}

	public class Texture : Object
	{
	}

	public class GameObject : Object
	{
		// The objects of the loaded scene.
		public static List<GameObject> scene = new List<GameObject>();

		public string tag = "Untagged";

		public List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
		}

		public static GameObject FindWithTag(string tag)
		{
			return scene.Find(obj => obj.tag == tag);
		}

		public Component GetComponent(Type type)
		{
			return components.Find(type.IsInstanceOfType);
		}

		// The stand-in's objects have no children, and Unity looks at the object itself first.
		public Component GetComponentInChildren(Type type)
		{
			return GetComponent(type);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
	}

	public struct Rect
	{
		public float x;

		public float y;

		public float width;

		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector3 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public override string ToString()
		{
			return x + "," + y + " " + width + "x" + height;
		}
	}

	public struct Vector3
	{
		public static Vector3 zero = new Vector3(0f, 0f, 0f);

		public float x;

		public float y;

		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	// Keeps only a move and a scale, all that the GUI here uses; the rotation is not kept.
	public struct Matrix4x4
	{
		public static Matrix4x4 identity = Scale(new Vector3(1f, 1f, 1f));

		private Vector3 position;

		private Vector3 scale;

		public static Matrix4x4 Scale(Vector3 scale)
		{
			return TRS(Vector3.zero, Quaternion.identity, scale);
		}

		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			Matrix4x4 matrix = new Matrix4x4();
			matrix.position = position;
			matrix.scale = scale;
			return matrix;
		}

		public Vector3 MultiplyPoint(Vector3 point)
		{
			return new Vector3(point.x * scale.x + position.x, point.y * scale.y + position.y, point.z * scale.z + position.z);
		}
	}

	public static class Screen
	{
		public static int width = 960;

		public static int height = 640;
	}

	public static class Time
	{
		public static float timeScale = 1f;

		// Each frame is a fixed 0.02 s, scaled as in Unity, so no time passes while timeScale is 0.
		public static float deltaTime
		{
			get { return 0.02f * timeScale; }
		}
	}

	public static class Mathf
	{
		public static float Max(float a, float b)
		{
			return Math.Max(a, b);
		}

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}
	}

	// Keeps its ints in a text file in the working directory, a key and its value a line, so they last
	// from one run to the next and can be set by hand.
	public static class PlayerPrefs
	{
		private const string file = "PlayerPrefs.txt";

		private static Dictionary<string, int> Read()
		{
			return File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1])) : new Dictionary<string, int>();
		}

		public static int GetInt(string key)
		{
			return Read().GetValueOrDefault(key);
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Application
	{
		public static int loadedLevel;

		// The level that LoadLevel asked for, -1 for none; loading it is the example's part.
		public static int levelToLoad = -1;

		public static void LoadLevel(int level)
		{
			levelToLoad = level;
		}
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		// The key that went down this frame.
		public static KeyCode keyDown;

		public static bool GetKeyDown(KeyCode key)
		{
			return key == keyDown;
		}
	}

	public static class GUI
	{
		public static GUISkin skin;

		public static Matrix4x4 matrix = Matrix4x4.identity;

		// This frame's tap, in screen pixels from the top left.
		public static Vector3? tap;

		// What the labels, buttons and sliders drew this frame, and where on screen.
		public static List<string> drawn = new List<string>();

		private static Rect OnScreen(Rect rect)
		{
			Vector3 from = matrix.MultiplyPoint(new Vector3(rect.x, rect.y, 0f));
			Vector3 to = matrix.MultiplyPoint(new Vector3(rect.x + rect.width, rect.y + rect.height, 0f));
			return new Rect(from.x, from.y, to.x - from.x, to.y - from.y);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void Label(Rect position, string text)
		{
			drawn.Add(text + " at " + OnScreen(position));
		}

		public static bool Button(Rect position, Texture image)
		{
			return Button(position, image.name);
		}

		public static bool Button(Rect position, string text)
		{
			Label(position, "[" + text + "]");
			return tap.HasValue && OnScreen(position).Contains(tap.Value);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Rect rect = OnScreen(position);
			if (tap.HasValue && rect.Contains(tap.Value))
			{
				value = leftValue + (tap.Value.x - rect.x) / rect.width * (rightValue - leftValue);
			}
			Label(position, "slider " + value);
			return value;
		}
	}
}
