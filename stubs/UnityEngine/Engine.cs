// Stand-in for Unity's engine: the frame loop, Time, Input, Application, Screen, Debug and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Action<string> SceneBuilder;
		public static bool quit;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static string pendingLevel;
		internal static int fixedSteps;
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static bool building;
		static double accumulated;

		public static void Frame()
		{
			behaviours.RemoveAll(b => b.destroyed);
			MonoBehaviour[] list = behaviours.ToArray();
			Time.frameCount++;
			// Every frame lasts exactly 1/60 s times timeScale, while Unity's deltaTime follows
			// the real time between frames.
			Time.frameDelta = 1f / 60f * Time.timeScale;
			Time.now += Time.frameDelta;
			foreach (MonoBehaviour b in list)
				if (!b.destroyed && b.awoken && !b.started && b.enabled)
				{
					b.started = true;
					Send(b, "Start");
				}
			accumulated += Time.frameDelta;
			while (accumulated >= Time.fixedDeltaTime - 1e-6)
			{
				accumulated -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Each(list, "FixedUpdate");
				Triggers();
				fixedSteps++;
				Resume(true);
				Time.inFixed = false;
			}
			Each(list, "Update");
			Resume(false);
			Input.Clear();
			if (pendingLevel != null)
				Load();
		}

		public static void Tap(Vector2 screenPoint)
		{
			Input.touchList = new[] { new Touch { position = screenPoint, phase = TouchPhase.Ended } };
		}

		public static void PressKey(KeyCode key) { Input.keys.Add(key); }

		public static void Mouse(Vector3 screenPoint, bool press)
		{
			Input.mousePosition = screenPoint;
			Input.mouseDown |= press;
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.awoken)
					Send(b, "OnApplicationPause", paused);
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				Object.Destroy(go);
			behaviours.Clear();
			coroutines.Clear();
			pendingAwake.Clear();
			touching.Clear();
			Input.Clear();
			Input.mousePosition = Vector3.zero;
			quit = false;
			pendingLevel = null;
			building = false;
			accumulated = 0;
			Application.loadedLevelName = "";
			Debug.lines.Clear();
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Time.now = 0;
			Time.frameCount = 0;
			Time.inFixed = false;
		}

		static void Each(MonoBehaviour[] list, string message)
		{
			foreach (MonoBehaviour b in list)
				if (!b.destroyed && b.started && b.enabled)
					Send(b, message);
		}

		internal static void Added(MonoBehaviour b)
		{
			behaviours.Add(b);
			if (building)
				pendingAwake.Add(b);
			else
				Awake(b);
		}

		static void Awake(MonoBehaviour b)
		{
			if (b.destroyed || b.awoken)
				return;
			b.awoken = true;
			Send(b, "Awake");
		}

		internal static MethodInfo Method(Type type, string name, int args)
		{
			if (!methods.TryGetValue((type, name, args), out MethodInfo m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				methods[(type, name, args)] = m;
			}
			return m;
		}

		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			Method(b.GetType(), message, args.Length)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static void Triggers()
		{
			// Only enabled BoxColliders are tested, and neither side needs a Rigidbody, while
			// Unity sends trigger messages only when a Rigidbody is involved.
			BoxCollider[] cols = objects.ToArray().SelectMany(g => g.components).OfType<BoxCollider>().Where(c => c.enabled).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			var enters = new List<(Collider, Collider)>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++)
				{
					BoxCollider a = cols[i], c = cols[j];
					if (a.gameObject == c.gameObject || !(a.isTrigger || c.isTrigger) || !a.bounds.Intersects(c.bounds))
						continue;
					now.Add((a, c));
					if (!touching.Contains((a, c)))
						enters.Add((a, c));
				}
			touching = now;
			// Only OnTriggerEnter is sent, while Unity also sends OnTriggerStay and OnTriggerExit.
			foreach ((Collider a, Collider c) in enters)
			{
				SendTrigger(a.gameObject, c);
				SendTrigger(c.gameObject, a);
			}
		}

		static void SendTrigger(GameObject go, Collider other)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				if (!b.destroyed && b.awoken && !other.destroyed)
					Send(b, "OnTriggerEnter", other);
		}

		static void Resume(bool fixedStep)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner.destroyed)
					co.done = true;
				if (!co.done && co.Ready(fixedStep))
					co.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void Load()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.keep)
					Object.Destroy(go);
			coroutines.RemoveAll(c => c.owner.destroyed);
			Application.loadedLevelName = name;
			building = true;
			SceneBuilder?.Invoke(name);
			building = false;
			MonoBehaviour[] list = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour b in list)
				Awake(b);
		}
	}

	public static class Time
	{
		internal static double now;
		internal static float frameDelta = 1f / 60f;
		internal static bool inFixed;

		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
	}

	/// <summary>
	/// Only Escape is defined here, while Unity's KeyCode covers every key and button.
	/// </summary>
	public enum KeyCode
	{
		Escape = 27
	}

	public enum TouchPhase
	{
		Ended = 3
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool mouseDown;
		internal static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Only button 0 can ever read as pressed here, while Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		internal static void Clear()
		{
			keys.Clear();
			mouseDown = false;
			touchList = new Touch[0];
		}
	}

	public static class Application
	{
		static string dataPath;

		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Engine.quit = true; }

		/// <summary>
		/// This path can be set here, while Unity's Application.persistentDataPath is read-only.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				dataPath = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed fields that tests can write, while Unity's Screen.width and
		/// Screen.height are read-only and follow the window.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
	}

	public static class Debug
	{
		public static readonly List<string> lines = new List<string>();

		public static void Log(object message)
		{
			string s = message == null ? "Null" : message.ToString();
			Console.WriteLine(s);
			lines.Add(s);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal bool done;
		readonly IEnumerator routine;
		object wait;
		int frame, step;
		double until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready(bool fixedStep)
		{
			if (wait is WaitForFixedUpdate)
				return fixedStep && Engine.fixedSteps > step;
			if (fixedStep || Time.frameCount <= frame)
				return false;
			if (wait is WaitForSeconds)
				return Time.now >= until - 1e-6;
			if (wait is Coroutine co)
				return co.done;
			if (wait is WWW www)
				return www.isDone;
			return true;
		}

		internal void Step()
		{
			if (!routine.MoveNext())
				done = true;
			if (done)
				return;
			wait = routine.Current;
			frame = Time.frameCount;
			step = Engine.fixedSteps;
			if (wait is WaitForSeconds w)
				until = Time.now + w.seconds;
		}
	}
}
