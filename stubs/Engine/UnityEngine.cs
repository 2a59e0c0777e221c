// Stand-in for the UnityEngine members these scripts call, with the engine's part: a scene loader
// (Engine.Load) and a frame loop (Engine.Frame). It draws nothing; the host prints what it holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x=x; this.y=y; this.z=z; }
		public override string ToString () => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x=x; this.y=y; this.width=width; this.height=height; }
		public override string ToString () => $"({x}, {y}, {width}, {height})";
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;
	}

	public class GUITexture : Component {
		public Rect pixelInset;
	}

	public class MonoBehaviour : Component {
		public static void print (object message) => Console.WriteLine(message);
		public static void Destroy (GameObject obj) { obj.destroyed=true; Engine.objects.Remove(obj); }
		// Nothing is unloaded here, so every object already outlives the scene.
		public static void DontDestroyOnLoad (GameObject obj) {}
	}

	public class GameObject {
		public string name;
		public bool activeSelf=true;
		internal bool destroyed;
		public readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject (string name) {
			this.name=name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public void SetActive (bool value) { activeSelf=value; }

		public T AddComponent<T> () where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent (Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject=this;
			components.Add(c);
			Engine.fresh.Add(c);
			return c;
		}

		public void SendMessage (string methodName) {
			foreach (var c in components.ToArray())
				Engine.Call(c, methodName);
		}
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt (string key, int defaultValue=0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt (string key, int value) { ints[key]=value; }
		public static void DeleteAll () { ints.Clear(); }
	}

	public static class Screen {
		public static int width=960;
		public static int height=640;
	}

	public static class Time {
		public const float deltaTime=1/60f;
	}

	public static class Application {
		public static int targetFrameRate;
		public static void OpenURL (string url) => Console.WriteLine("OpenURL " + url);
	}

	/// <summary>
	/// Fetches the address in the background; the host's proxy settings (HTTP_PROXY) apply.
	/// </summary>
	public class WWW {
		readonly Task done;
		public bool isDone => done.IsCompleted;

		public WWW (string url) {
			done = new HttpClient().GetByteArrayAsync(url).ContinueWith(t => Console.WriteLine("WWW " + url + ": "
				+ (t.IsCompletedSuccessfully ? t.Result.Length + " bytes" : t.Exception.InnerException.Message)));
		}
	}

	/// <summary>
	/// Writes each frame's GUI as text: a label per line, a button as [label], a horizontal group on one line.
	/// </summary>
	public static class GUILayout {
		public static readonly StringBuilder text = new StringBuilder();
		// The label of the button that the host clicks in the next frame.
		public static string click;
		static bool horizontal;

		static void add (string s) { text.Append(s).Append(horizontal ? " " : "\n"); }
		public static void Label (string s) => add(s);
		public static bool Button (string s) { add("[" + s + "]"); return s==click; }
		public static void BeginHorizontal () { horizontal=true; }
		public static void EndHorizontal () { horizontal=false; text[text.Length-1]='\n'; }
	}

	/// <summary>
	/// The engine's part: a new component gets Awake, then Start (a coroutine when it returns
	/// IEnumerator), before the frame's Update and OnGUI calls.
	/// </summary>
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> fresh = new List<Component>();
		static readonly List<(Component c, IEnumerator e)> routines = new List<(Component, IEnumerator)>();

		/// <summary>
		/// Does what loading a scene file does: puts the component on a new object and gives each
		/// public Transform and GUITexture field a new object named after it.
		/// </summary>
		public static T Load<T> () where T : Component {
			var c = new GameObject(typeof(T).Name).AddComponent<T>();
			foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (f.FieldType==typeof(Transform)) f.SetValue(c, new GameObject(f.Name).transform);
				if (f.FieldType==typeof(GUITexture)) f.SetValue(c, new GameObject(f.Name).AddComponent<GUITexture>());
			}
			return c;
		}

		public static void Clear () { objects.Clear(); fresh.Clear(); routines.Clear(); }

		public static void Frame () {
			var starting = fresh.ToArray();
			fresh.Clear();
			foreach (var c in starting)
				if (alive(c)) Call(c, "Awake");
			foreach (var c in starting)
				if (alive(c) && Call(c, "Start") is IEnumerator e && e.MoveNext()) routines.Add((c, e));
			foreach (var c in running())
				if (!fresh.Contains(c)) Call(c, "Update");
			routines.RemoveAll(r => !alive(r.c) || !(r.e.Current is WWW w && !w.isDone) && !r.e.MoveNext());
			GUILayout.text.Clear();
			foreach (var c in running())
				Call(c, "OnGUI");
			GUILayout.click=null;
		}

		static bool alive (Component c) => !c.gameObject.destroyed && c.gameObject.components.Contains(c);

		static IEnumerable<Component> running () {
			foreach (var o in objects.ToArray())
				foreach (var c in o.components.ToArray())
					if (o.activeSelf && alive(c)) yield return c;
		}

		internal static object Call (Component c, string method) =>
			c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
	}
}
