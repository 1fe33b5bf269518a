// A stand-in for the Unity engine: the part that the host drives. It keeps the registered scenes and the live objects,
// runs one frame at a time (messages, physics, triggers, audio time, coroutines, destroys, scene loading) and holds the
// input that the host gives for the next frame and what that frame drew.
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
		/// <summary>The game time of one frame, in seconds.</summary>
		public const float FrameStep = 1f / 60f;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
		static readonly SortedDictionary<int, Touch> fingers = new SortedDictionary<int, Touch>();
		static List<IEnumerator> endOfFrame = new List<IEnumerator>();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		static bool building;

		internal static string pendingLevel;
		internal static bool quitRequested;
		internal static TextWriter output = Console.Out;
		internal static Vector2? tap;
		internal static Vector2? slideAt;
		internal static Vector2 typedAt;
		internal static string typedText;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static List<Touch> touches = new List<Touch>();

		public static string loadedLevel { get; private set; }
		public static bool isQuitting { get { return quitRequested; } }
		/// <summary>The live objects of the loaded scene and those kept across loads, in the order they came.</summary>
		public static IReadOnlyList<GameObject> Live { get { return live; } }
		/// <summary>The GUI calls of the last frame, in order.</summary>
		public static IReadOnlyList<GUICall> Drawn { get { return GUI.calls; } }
		/// <summary>Exceptions that scripts threw; as in Unity, each is logged and the frame goes on.</summary>
		public static readonly List<string> errors = new List<string>();

		/// <summary>Starts a new run: no objects, no scenes, time 0, the given seed, screen size and data folder.</summary>
		public static void Reset(int seed, int width, int height, string dataFolder, TextWriter log)
		{
			scenes.Clear();
			live.Clear();
			destroys.Clear();
			fingers.Clear();
			endOfFrame = new List<IEnumerator>();
			overlaps = new HashSet<(Collider, Collider)>();
			errors.Clear();
			pendingLevel = null;
			quitRequested = false;
			output = log;
			ClearInput();
			Screen.width = width;
			Screen.height = height;
			Time.time = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Random.generator = new System.Random(seed);
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			Application.persistentDataPath = dataFolder;
			Application.dataPath = Path.Combine(dataFolder, "Assets");
			GUI.NewFrame();
		}

		public static void Register(string sceneName, Action build)
		{
			scenes[sceneName] = build;
		}

		/// <summary>A template that scripts clone: not live, so neither updated nor found.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name, false);
		}

		/// <summary>Every live object goes but those kept by DontDestroyOnLoad, the scene is built, then woken.</summary>
		public static void Load(string sceneName)
		{
			if (!scenes.TryGetValue(sceneName, out Action build))
			{
				throw new ArgumentException("no scene registered as " + sceneName);
			}
			foreach (GameObject go in live.ToArray())
			{
				if (!go.keepOnLoad)
				{
					DestroyNow(go);
				}
			}
			overlaps.Clear();
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			loadedLevel = sceneName;
			foreach (GameObject go in live.ToArray())
			{
				Wake(go);
			}
		}

		/// <summary>A click in the next frame at screen pixel x, y (origin top-left, as GUI rects).</summary>
		public static void Tap(float x, float y)
		{
			tap = new Vector2(x, y);
		}

		public static void Type(float x, float y, string text)
		{
			typedAt = new Vector2(x, y);
			typedText = text;
		}

		public static void Slide(float x, float y)
		{
			slideAt = new Vector2(x, y);
		}

		public static void Press(KeyCode key)
		{
			keys.Add(key);
		}

		/// <summary>Finger id in this phase at screen pixel x, y (origin top-left) in the next frame; a finger that has
		/// not ended stays, Stationary, on later frames.</summary>
		public static void SetTouch(int fingerId, TouchPhase phase, float x, float y)
		{
			fingers[fingerId] = new Touch { fingerId = fingerId, phase = phase, position = new Vector2(x, Screen.height - y) };
		}

		/// <summary>The app went to the background.</summary>
		public static void Background()
		{
			foreach (GameObject go in live.ToArray())
			{
				foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
				{
					if (go.isActive && script.awake)
					{
						Send(script, "OnApplicationPause", true);
					}
				}
			}
		}

		public static void Step()
		{
			Time.frameCount++;
			Time.time += FrameStep * Time.timeScale;
			touches = fingers.Values.ToList();
			GUI.NewFrame();
			StartPending();
			foreach (GameObject go in live.ToArray())
			{
				if (go.isActive)
				{
					go.rigidbody?.Step(FrameStep * Time.timeScale);
					foreach (AudioSource source in go.components.OfType<AudioSource>().Where(s => s.isPlaying))
					{
						source.Tick(FrameStep);
					}
				}
			}
			Triggers();
			Broadcast("Update");
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			List<IEnumerator> waiting = endOfFrame;
			endOfFrame = new List<IEnumerator>();
			foreach (IEnumerator routine in waiting)
			{
				Guard(() => StartCoroutine(routine));
			}
			foreach (var due in destroys.Where(d => d.time <= Time.time).ToList())
			{
				destroys.Remove(due);
				DestroyNow(due.target);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
			ClearInput();
			foreach (Touch touch in touches)
			{
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					fingers.Remove(touch.fingerId);
				}
				else if (fingers[touch.fingerId].phase == touch.phase)
				{
					fingers[touch.fingerId] = new Touch { fingerId = touch.fingerId, phase = TouchPhase.Stationary, position = touch.position };
				}
			}
		}

		static void ClearInput()
		{
			tap = null;
			slideAt = null;
			typedText = null;
			keys.Clear();
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			foreach (GameObject go in live.ToArray())
			{
				foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
				{
					if (go.isActive && !script.isGone && script.awake && script.enabled)
					{
						yield return script;
					}
				}
			}
		}

		static void StartPending()
		{
			List<MonoBehaviour> pending;
			while ((pending = Scripts().Where(s => !s.started).ToList()).Count > 0)
			{
				pending.ForEach(EnsureStarted);
			}
		}

		static void EnsureStarted(MonoBehaviour script)
		{
			if (!script.started)
			{
				script.started = true;
				Send(script, "Start");
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour script in Scripts())
			{
				EnsureStarted(script);
				Send(script, message);
			}
		}

		/// <summary>Each pair of enabled colliders that starts to overlap: both sides get OnTriggerEnter(the other).</summary>
		static void Triggers()
		{
			List<Collider> colliders = live.Where(go => go.isActive).SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if (colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
					{
						now.Add((colliders[i], colliders[j]));
						if (!overlaps.Contains((colliders[i], colliders[j])))
						{
							entered.Add((colliders[i], colliders[j]));
						}
					}
				}
			}
			overlaps = now;
			foreach ((Collider a, Collider b) in entered)
			{
				foreach (MonoBehaviour script in Scripts().Where(s => s.gameObject == a.gameObject))
				{
					Send(script, "OnTriggerEnter", b);
				}
				foreach (MonoBehaviour script in Scripts().Where(s => s.gameObject == b.gameObject))
				{
					Send(script, "OnTriggerEnter", a);
				}
			}
		}

		/// <summary>Calls the script's method of that name, whatever its access, if it has one.</summary>
		internal static void Send(Component target, string message, params object[] args)
		{
			Type type = target.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages[(type, message)] = method;
			}
			if (method != null)
			{
				Guard(() => method.Invoke(target, method.GetParameters().Length == 0 ? null : args));
			}
		}

		static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				string line = cause.GetType().Name + ": " + cause.Message;
				errors.Add(line);
				output.WriteLine(line);
			}
		}

		internal static void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				endOfFrame.Add(routine);
			}
		}

		internal static void MakeLive(GameObject go)
		{
			go.isLive = true;
			live.Add(go);
		}

		/// <summary>Awake for each component not yet woken, once its object is live and active (after the scene's build).</summary>
		internal static void Wake(GameObject go)
		{
			if (building || !go.isLive || go.destroyed || !go.isActive)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (!c.awake)
				{
					c.awake = true;
					Guard(c.Awoken);
				}
			}
		}

		internal static GameObject Find(string name)
		{
			return live.FirstOrDefault(go => go.isActive && go.name == name);
		}

		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = new GameObject(original.name + "(Clone)", false);
			clone.components.Clear();
			foreach (Component c in original.components)
			{
				Component copy = c.Copy();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			clone.tag = original.tag;
			clone.isActive = original.isActive;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			MakeLive(clone);
			Wake(clone);
			return clone;
		}

		/// <summary>The object goes at the end of the frame in which t seconds of game time have passed.</summary>
		internal static void Destroy(Object target, float t)
		{
			destroys.Add((target, Time.time + t));
		}

		static void DestroyNow(Object target)
		{
			if (target.destroyed)
			{
				return;
			}
			target.destroyed = true;
			if (target is GameObject go)
			{
				live.Remove(go);
			}
			else if (target is Component c)
			{
				c.gameObject.components.Remove(c);
			}
		}
	}
}
