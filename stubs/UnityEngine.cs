// Stand-in for the Unity engine (namespace UnityEngine): the types that the game's scripts call, with no
// renderer, physics or sound. It runs scripts as Unity does, in a frame loop that a host drives (Engine.Frame):
// Start once before the first Update, then Update, coroutines, LateUpdate and one OnGUI pass a frame. The GUI
// records what each pass draws, in screen coordinates, so that the host can print it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;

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
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color cyan { get { return new Color(0, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
	}

	/// <summary>The GUI matrix, kept as the angle that it turns what is drawn by.</summary>
	public struct Matrix4x4
	{
		internal float angle;
	}

	public enum TextAnchor { MiddleLeft, MiddleCenter }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public class Object
	{
		public string name;
	}

	public class Texture : Object {}
	public class Texture2D : Texture {}
	public class AudioClip : Object {}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public Rigidbody rigidbody { get { return GetComponent("Rigidbody") as Rigidbody; } }
		public AudioSource audio { get { return GetComponent("AudioSource") as AudioSource; } }

		/// <summary>Finds an object by name, or by a "Parent/Child" path.</summary>
		public static GameObject Find(string path)
		{
			GameObject found = null;
			foreach (string name in path.Split('/'))
			{
				Transform parent = found == null ? null : found.transform;
				found = scene.FirstOrDefault(o => o.name == name && (parent == null || o.transform.parent == parent));
				if (found == null)
					return null;
			}
			return found;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Transform parent;
		/// <summary>The point that LookAt last turned it to; no rotation is kept.</summary>
		public Vector3 lookingAt;
		public void LookAt(Vector3 point) { lookingAt = point; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip) {}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>Runs the routine to its first yield now; the frames run the rest.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (Engine.Step(routine))
				Engine.routines.Add(routine);
		}

		public void StartCoroutine(string methodName, object value)
		{
			StartCoroutine((IEnumerator)GetType().GetMethod(methodName).Invoke(this, new[] { value }));
		}
	}

	public class WaitForSeconds
	{
		internal readonly float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	/// <summary>Not Unity's own: the frame loop that the host drives, and the level it is asked to load.</summary>
	public static class Engine
	{
		internal static readonly List<IEnumerator> routines = new List<IEnumerator>();
		/// <summary>The level that Application.LoadLevel asked for, or -1.</summary>
		public static int levelToLoad = -1;

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = GameObject.scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			List<IEnumerator> due = routines.ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours)
				Send(behaviour, "Update");
			foreach (IEnumerator routine in due)
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				if ((wait == null || Time.time >= wait.until) && !Step(routine))
					routines.Remove(routine);
			}
			foreach (MonoBehaviour behaviour in behaviours)
				Send(behaviour, "LateUpdate");
			GUI.BeginPass();
			foreach (MonoBehaviour behaviour in behaviours)
				Send(behaviour, "OnGUI");
			GUI.click = null;
			GUI.typed = null;
		}

		/// <summary>Unloads the scene: its objects and their coroutines.</summary>
		public static void Clear()
		{
			GameObject.scene.Clear();
			routines.Clear();
		}

		internal static bool Step(IEnumerator routine)
		{
			try
			{
				return routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
		}

		static void Send(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				if (method != null)
					method.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public int fontSize;
		public TextAnchor alignment;
	}

	public static class GUI
	{
		/// <summary>One thing that a pass drew, in screen coordinates, with the angle it was turned by.</summary>
		public class Drawn
		{
			public string kind, what;
			public Rect rect;
			public float angle;

			public override string ToString()
			{
				return string.Format("{0} {1} at {2:0},{3:0} {4:0}x{5:0}", kind, what, rect.x, rect.y, rect.width, rect.height) + (angle != 0 ? " turned " + angle : "");
			}
		}

		/// <summary>What the last pass drew.</summary>
		public static readonly List<Drawn> drawn = new List<Drawn>();
		/// <summary>A click that the host delivers to the next pass, in screen coordinates.</summary>
		public static Vector2? click;
		/// <summary>Text that the host types into the next pass's text field.</summary>
		public static string typed;
		public static Color color = Color.white;
		public static Matrix4x4 matrix;
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;

		internal static void BeginPass()
		{
			drawn.Clear();
			groups.Clear();
			offset = new Vector2();
			matrix = new Matrix4x4();
		}

		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}

		public static void EndGroup() { offset = groups.Pop(); }

		static Rect Draw(string kind, Rect position, string what)
		{
			Rect onScreen = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			drawn.Add(new Drawn { kind = kind, what = what, rect = onScreen, angle = matrix.angle });
			return onScreen;
		}

		static string Name(Texture texture) { return texture == null ? "none" : texture.name; }

		public static void Label(Rect position, string text, GUIStyle style) { Draw("label", position, "\"" + text + "\""); }

		public static void DrawTexture(Rect position, Texture image) { Draw("texture", position, Name(image)); }

		/// <summary>True for the first button drawn under the host's click in this pass.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect onScreen = Draw("button", position, Name(style.normal.background));
			if (click == null || !onScreen.Contains(click.Value))
				return false;
			click = null;
			return true;
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			if (typed != null)
				text = typed;
			typed = null;
			Draw("field", position, "\"" + text + "\"");
			return text;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUI.matrix.angle += angle; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public static class Application
	{
		public static void LoadLevel(int index) { Engine.levelToLoad = index; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogException(Exception exception) { Console.WriteLine(exception.GetType().Name + ": " + exception.Message); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	/// <summary>Loads the placeholder art that ships in Resources/ beside the program.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture2D { name = path } : null;
		}
	}

	/// <summary>Kept in memory while the process runs.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key) { object value; return prefs.TryGetValue(key, out value) && value is int ? (int)value : 0; }
		public static string GetString(string key) { object value; return prefs.TryGetValue(key, out value) && value is string ? (string)value : ""; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void Save() {}
	}

	public class NetworkPlayer
	{
		public string ipAddress;
	}

	public static class Network
	{
		/// <summary>This machine's first IPv4 address, loopback included; the host sets "0.0.0.0" for a device offline.</summary>
		public static NetworkPlayer player = new NetworkPlayer { ipAddress = NetworkInterface.GetAllNetworkInterfaces()
			.SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address)
			.Where(a => a.AddressFamily == AddressFamily.InterNetwork).Select(a => a.ToString()).FirstOrDefault() ?? "0.0.0.0" };
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>Posts the form at once. The request goes to the leaderboard host that LEADERBOARD_URL names
	/// (by default the stand-in server on this machine), never to the host in the code; the URL's path is kept.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
		public readonly string text;
		public readonly string error;

		public WWW(string url, WWWForm form)
		{
			string server = Environment.GetEnvironmentVariable("LEADERBOARD_URL") ?? "http://127.0.0.1:8765";
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, server.TrimEnd('/') + new Uri(url).PathAndQuery);
				request.Content = new FormUrlEncodedContent(form.fields);
				HttpResponseMessage response = client.Send(request);
				text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (HttpRequestException e)
			{
				error = e.Message;
			}
		}
	}
}
